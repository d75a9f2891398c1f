/*
 * Runs a caller's delegate as a tracked task. EjecutaTarea validates the delegate, records a
 * Pendiente task through IRepositorioTareas, and passes the function built by DameFuncion to the
 * abstract EjecutaDelegado for subclasses to schedule. That function later moves the task to
 * EnEjecucion and then to Finalizada, Interrumpida or Fallida, saving each state and deleting the
 * record according to the Guardado mode. Each step opens its own DI scope whose HttpContext holds
 * the requesting user.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using Dalrazo.Redes.Refit.Excepciones;
using Dalrazo.Tareas.Excepciones;
using Dalrazo.Tareas.Modelos;
using Dalrazo.Tareas.Repositorios;
using Dalrazo.Utilidades;

using System.Diagnostics;
using System.Security.Claims;
using Dalrazo.Filtros;

namespace Dalrazo.Tareas.Servicios;

public abstract class ServicioDeTareasBase : BackgroundService, IServicioDeTareas
{
	//Leer contexto desde aqui: https://stackoverflow.com/questions/52587669/how-to-use-httpcontext-in-background-thread-in-asp-net-core
	private readonly IServiceProvider proveedorDeServicios;
	private readonly IHttpContextAccessor contextAccesor;

	public ServicioDeTareasBase(IServiceProvider p_proveedorDeServicios, IHttpContextAccessor p_contextAccesor)
	{
		contextAccesor = p_contextAccesor;
		proveedorDeServicios = p_proveedorDeServicios;
	}

	/// <summary>
	/// Must be called while the accessor holds an HttpContext, since its User is read with a
	/// null-forgiving dereference. Returns the task object once EjecutaDelegado returns; with
	/// SinGuardado the row is deleted at once, and only this in-memory object tracks progress.
	/// </summary>
	public Tarea<D, R> EjecutaTarea<D, R>(string p_descripcion, D p_datos, Delegate p_delegado, IServicioDeTareas.Guardado p_guardado)
	{

		//Comprobar que el delegado devuelve un Task o un ValueTask.
		if (!p_delegado.Method.ReturnType.IsAssignableTo(typeof(ValueTask<R>)) &&
			!p_delegado.Method.ReturnType.IsAssignableTo(typeof(ValueTask)) &&
			!p_delegado.Method.ReturnType.IsAssignableTo(typeof(Task<R>)) &&
			!p_delegado.Method.ReturnType.IsAssignableTo(typeof(Task))
			)
		{
			throw new ArgumentException($"El delegado debe devolver un objecto de tipo ValueTask, ValueTask<{typeof(R).Name}, Task o Task<{typeof(R).Name}>", nameof(p_delegado));
		}

		// Worked case: a delegate returning Task<int> with R=int has a Result property of type
		// int, so the flag is true. One returning plain Task has no Result property, GetProperty
		// gives null, and the flag is false.
		bool v_tieneResultado = p_delegado.Method.ReturnType.IsAssignableTo(typeof(ValueTask<R>)) || (p_delegado.Method.ReturnType.IsAssignableTo(typeof(Task)) && p_delegado.Method.ReturnType.GetProperty(nameof(Task<R>.Result))?.PropertyType.IsAssignableTo(typeof(R)) == true);
		bool v_esValueTask = p_delegado.Method.ReturnType.IsAssignableTo(typeof(ValueTask<R>)) || p_delegado.Method.ReturnType.IsAssignableTo(typeof(ValueTask));

		// DameFuncion feeds the run's token into CancellationToken parameters, so a delegate
		// without one is rejected before any task is created.
		if (p_delegado.Method.GetParameters().Any(p=>p.ParameterType.IsAssignableTo(typeof(CancellationToken))) == false)
		{
			throw new ArgumentException("El delegado debe tener un parámetro de entrada de tipo CancellationToken", nameof(p_delegado));
		}

		using IServiceScope v_scope = proveedorDeServicios.CreateScope();
		IServiceProvider v_proveedorDeServicios = v_scope.ServiceProvider;

		v_proveedorDeServicios.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext()
		{
			User = contextAccesor.HttpContext!.User
		};

		IRepositorioTareas v_repositorioTareas = v_proveedorDeServicios.GetRequiredService<IRepositorioTareas>();

		Tarea<D, R> v_tarea = v_repositorioTareas.CreaTarea(new TareaBase<D, R>(p_descripcion, p_datos, EstadoDeTarea.Pendiente,
			null, null, default, null));
		Trace.WriteLine("Tarea creada: " + v_tarea.Descripcion);

		if (p_guardado is IServicioDeTareas.Guardado.SinGuardado)
		{
			v_repositorioTareas.EliminaTarea(v_tarea.Cod);
		}

		var v_funcion = DameFuncion(v_tarea, p_delegado, p_guardado, v_tieneResultado, v_esValueTask);

		// If EjecutaDelegado throws, the task never started: it is marked Descartada and saved
		// unless SinGuardado.
		try
		{
			EjecutaDelegado(v_funcion, contextAccesor.HttpContext!.User);
		}
		catch (Exception ex)
		{
			ex.Trazar();	
			v_tarea.Estado = EstadoDeTarea.Descartada;
			if (p_guardado is not IServicioDeTareas.Guardado.SinGuardado)
			{
				v_repositorioTareas.ModificaTarea(v_tarea.Cod, v_tarea);
			}
		}

		return v_tarea;
	}

	protected Func<ClaimsPrincipal, CancellationToken, Task> DameFuncion<D, R>(Tarea<D, R> p_tarea, Delegate p_delegado, IServicioDeTareas.Guardado p_guardado, bool p_tieneResultado, bool p_esValueTask)
	{
		// Runs later, so it opens a new scope: the scope in EjecutaTarea is disposed when that
		// method returns. The user arrives as an argument instead of being read from the accessor.
		return async (p_user, p_token) =>
		{
			Trace.WriteLine("Tarea iniciada: " + p_tarea.Descripcion);
			using IServiceScope v_scope = proveedorDeServicios.CreateScope();
			IServiceProvider v_proveedorDeServicios = v_scope.ServiceProvider;

			v_proveedorDeServicios.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext()
			{
				User = p_user
			};

			IRepositorioTareas v_repositorioTareas = v_proveedorDeServicios.GetRequiredService<IRepositorioTareas>();
			try
			{
				p_tarea.Estado = EstadoDeTarea.EnEjecucion;
				p_tarea.FechaInicio = DateTime.UtcNow;
				if (p_guardado is not IServicioDeTareas.Guardado.SinGuardado)
				{
					v_repositorioTareas.ModificaTarea(p_tarea.Cod, p_tarea);
				}

				//Los parámetros del delegado pueden pedir el token de cancelación o el código de la tarea, y el resto se resuelven con el proveedor de servicios
				var v_argumentos = p_delegado.Method.GetParameters()
					.Select(p =>
						p.ParameterType.IsAssignableTo(typeof(CancellationToken)) ?
							p_token :
							p.ParameterType.IsAssignableTo(typeof(long)) ?
								p_tarea.Cod :
								v_proveedorDeServicios.GetService(p.ParameterType)).ToArray();

				// Example: parameters (CancellationToken, long, IFoo) receive the run token, the
				// task Cod and the scoped IFoo, or null if IFoo is not registered. A synchronous
				// throw comes back wrapped in TargetInvocationException and lands in the general
				// catch.
				var v_tarea = p_delegado.DynamicInvoke(v_argumentos);

				R? v_resultado = default;

				if (p_esValueTask)
				{
					if (p_tieneResultado)
					{
						v_resultado = await (ValueTask<R>)v_tarea!;
					}
					else
					{
						await (ValueTask)v_tarea!;
					}
				}
				else
				{
					if (p_tieneResultado)
					{
						await (Task)v_tarea!;
						// The Task is held as the base type, so once the await has completed it,
						// Result is read by reflection.
						v_resultado = (R?)v_tarea.GetType().GetProperty(nameof(Task<R>.Result))!.GetValue(v_tarea);
					}
					else
					{
						await (Task)v_tarea!;
					}
				}

				p_tarea.Estado = EstadoDeTarea.Finalizada;
				p_tarea.FechaFin = DateTime.UtcNow;
				p_tarea.Resultado = v_resultado;
				if (p_guardado is not IServicioDeTareas.Guardado.SinGuardado)
				{
					v_repositorioTareas.ModificaTarea(p_tarea.Cod, p_tarea);
				}
				// On success with GuardadoHastaFinalizarCorrectamente, the final state is saved
				// and then the row is removed; the failure paths keep it.
				if (p_guardado == IServicioDeTareas.Guardado.GuardadoHastaFinalizarCorrectamente)
				{
					v_repositorioTareas.EliminaTarea(p_tarea.Cod);
				}
				Trace.WriteLine($"Tarea '{p_tarea.Descripcion}' finalizada: '{p_tarea.Resultado}'");
			}
			catch (TareaInterrumpidaException ex)
			{
				Trace.WriteLine($"Tarea '{p_tarea.Descripcion}' interrumpida: " + ex.Message);
				p_tarea.Estado = EstadoDeTarea.Interrumpida;
				p_tarea.FechaFin = DateTime.UtcNow;
				// The partial result is kept only when the exception's generic type matches R;
				// otherwise Resultado becomes default.
				p_tarea.Resultado = ex is TareaInterrumpidaException<R> v_excepcioninterrumpida ? v_excepcioninterrumpida.ResultadoParcial : default;
				if (p_guardado is not IServicioDeTareas.Guardado.SinGuardado)
				{
					v_repositorioTareas.ModificaTarea(p_tarea.Cod, p_tarea);
				}
			}
			catch (TareaFallidaException ex)
			{
				Trace.WriteLine($"Tarea '{p_tarea.Descripcion}' fallida: " + ex.Message);
				p_tarea.Estado = EstadoDeTarea.Fallida;
				p_tarea.FechaFin = DateTime.UtcNow;
				p_tarea.Resultado = ex is TareaFallidaException<R> v_excepcionFallida ? v_excepcionFallida.ResultadoParcial : default;
				p_tarea.Error = new()
				{
					Mensaje = ex.Message,
					Codigo = ex.CodigoDeError,
					Detalle = ex.StackTrace
				};
				if (p_guardado is not IServicioDeTareas.Guardado.SinGuardado)
				{
					v_repositorioTareas.ModificaTarea(p_tarea.Cod, p_tarea);
				}
			}
			catch (Exception ex)
			{
				ex.Trazar();
				Trace.WriteLine($"Tarea '{p_tarea.Descripcion}' fallida");
				p_tarea.Estado = EstadoDeTarea.Fallida;
				p_tarea.FechaFin = DateTime.UtcNow;
				p_tarea.Error = new()
				{
					Mensaje = ex.Message,
					Codigo = TareaFallidaException.ErrorInesperado,
					Detalle = ex.StackTrace
				};
				if (p_guardado is not IServicioDeTareas.Guardado.SinGuardado)
				{
					v_repositorioTareas.ModificaTarea(p_tarea.Cod, p_tarea);
				}
			}
			finally
			{
				// Runs on success and on every failure; with GuardadoPermananente no path deletes
				// the row.
				if(p_guardado is IServicioDeTareas.Guardado.GuardadoHastaFinalizar)
				{
					v_repositorioTareas.EliminaTarea(p_tarea.Cod);
				}
			}
		};
	}

	/// <summary>
	/// Subclasses decide how the function runs; a throw here makes EjecutaTarea mark the task
	/// Descartada.
	/// </summary>
	protected abstract void EjecutaDelegado(Func<ClaimsPrincipal, CancellationToken, Task> p_delegado, ClaimsPrincipal p_usuario);

}
