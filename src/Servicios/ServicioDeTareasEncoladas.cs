/*
 * Queues wrapped task functions in a channel and runs them in the background. EjecutaDelegado
 * writes a (user, function) pair, and ExecuteAsync reads the pairs in order, awaiting each before
 * it takes the next. The channel comes from the abstract InicializaCanal, which the unlimited
 * subclass builds unbounded from its options.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;

using Dalrazo.Tareas.Configuraciones;
using Dalrazo.Utilidades;

using System.Diagnostics;
using System.Security.Claims;
using System.Threading.Channels;

using CanalDeTareas = System.Threading.Channels.Channel<(System.Security.Claims.ClaimsPrincipal p_usuario
	,System.Func<System.Security.Claims.ClaimsPrincipal, System.Threading.CancellationToken, System.Threading.Tasks.Task> p_funcion)>;

namespace Dalrazo.Tareas.Servicios;

public abstract class ServicioDeTareasEncoladas<TOpciones> : ServicioDeTareasBase where TOpciones : OpcionesDeTareasEncoladas
{
    private readonly CanalDeTareas canal;
	
	/// <summary>
	/// Called from this class's constructor before a subclass's constructor body runs, so
	/// implementations should rely only on the options passed in.
	/// </summary>
	protected abstract CanalDeTareas InicializaCanal(TOpciones p_opciones);

	public ServicioDeTareasEncoladas(IOptions<TOpciones> p_opciones, IServiceProvider p_proveedorDeServicios, IHttpContextAccessor p_contextAccesor)
		: base(p_proveedorDeServicios, p_contextAccesor)
	{
        canal = InicializaCanal(p_opciones.Value);
	}

	protected override void EjecutaDelegado(Func<ClaimsPrincipal, CancellationToken, Task> p_delegado, ClaimsPrincipal p_usuario)
	{
		// A false TryWrite throws, and EjecutaTarea turns that into a Descartada task.
		if (canal.Writer.TryWrite((p_usuario, p_delegado)))
		{
			Trace.WriteLine("Tarea encolada");
		}
		else
		{
			Trace.WriteLine("Tarea no encolada");
			throw new Exception("Tarea no encolada");
		}
	}

	protected override async Task ExecuteAsync(CancellationToken p_tokenDeCancelacion)
	{
		try
		{
			await foreach ((ClaimsPrincipal v_usuario, Func<ClaimsPrincipal, CancellationToken, Task> v_delegado) in canal.Reader.ReadAllAsync(p_tokenDeCancelacion))
			{
				// An error from one task is traced, and the loop goes on to the next. The host's
				// stopping token is also the token each task receives.
				try
				{
					await v_delegado(v_usuario, p_tokenDeCancelacion);
				}
				catch (Exception ex)
				{
                    ex.Trazar();
					Trace.WriteLine("Error inesperado en ejecucion de tarea");
				}
			}
		}
		catch (TaskCanceledException)
		{
			Trace.WriteLine("Cancelado ServicioDeTareasEncoladas");
		}
		catch (OperationCanceledException)
		{
			Trace.WriteLine("Cancelado ServicioDeTareasEncoladas");
		}
		catch (Exception ex)
		{
            ex.Trazar();
			Trace.WriteLine("Error inesperado en ServicioDeTareasEncoladas");
		}
	}
}

public class ServicioDeTareasEncoladasIlimitadas : ServicioDeTareasEncoladas<OpcionesDeTareasEncoladasIlimitadas>
{
    public ServicioDeTareasEncoladasIlimitadas(IOptions<OpcionesDeTareasEncoladasIlimitadas> p_opciones, IServiceProvider p_proveedorDeServicios, IHttpContextAccessor p_contextAccesor) : base(p_opciones, p_proveedorDeServicios, p_contextAccesor)
    {


	}

    protected override CanalDeTareas InicializaCanal(OpcionesDeTareasEncoladasIlimitadas p_opciones)
    {
	    // On an unbounded channel, TryWrite fails only after the writer is completed, never for
	    // lack of capacity.
	    return Channel.CreateUnbounded<(ClaimsPrincipal p_usuario, Func<ClaimsPrincipal, CancellationToken, Task> p_funcion)>(new UnboundedChannelOptions
        {
            AllowSynchronousContinuations = p_opciones.PermitirContinuacionesSincronas,
            SingleReader = p_opciones.ReaderUnico,
            SingleWriter = p_opciones.WriterUnico
        });
    }
}
