using Microsoft.Extensions.Hosting;

using Dalrazo.Filtros;
using Dalrazo.Tareas.Modelos;


namespace Dalrazo.Tareas.Servicios;
public interface IServicioDeTareas : IHostedService
{
	/// <summary>
	/// Decides when the stored copy of a task is deleted. The in-memory Tarea returned to the
	/// caller is updated in every mode.
	/// </summary>
	enum Guardado
	{
		SinGuardado, //Solo se mantiene en memoria
		GuardadoHastaFinalizarCorrectamente, //Se mantiene en la BD hasta que finaliza correctamente
		GuardadoHastaFinalizar, //Se mantiene en la bd hasta su finalización, fallida o no
		GuardadoPermananente, //Se mantiene en la BD permanentemente
	}


	/// <summary>
	/// The delegate must return Task, Task&lt;R&gt;, ValueTask or ValueTask&lt;R&gt;, and must take
	/// a CancellationToken parameter. Otherwise ArgumentException is thrown before anything is
	/// stored.
	/// </summary>
	Tarea<D, R> EjecutaTarea<D, R>(string p_descripcion, D p_datos, Delegate p_delegado, Guardado p_guardado);
	public Tarea<object, R> EjecutaTarea<R>(string p_descripcion, Delegate p_delegado, Guardado p_guardado) => EjecutaTarea<object, R>(p_descripcion, null, p_delegado, p_guardado);
	public Tarea<object, object> EjecutaTarea(string p_descripcion, Delegate p_delegado, Guardado p_guardado) => EjecutaTarea<object>(p_descripcion, p_delegado, p_guardado);
}
