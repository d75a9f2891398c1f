/*
 * Refit client for the task endpoints that also serves as an IRepositorioTareas through default
 * interface members. Each operation comes in three forms: an internal IObservable Refit method, a
 * public Task Refit method, and a synchronous wrapper. The wrapper hands the observable to
 * Observador.DameResultado and returns its value. Explicit IRepositorioTareas implementations
 * forward to these forms, so code holding only the repository interface reaches the HTTP API with
 * no other implementing class.
 */
using Refit;

using Dalrazo.Filtros;
using Dalrazo.Redes.Refit.Excepciones;
using Dalrazo.Redes.Refit.Servicios;
using Dalrazo.Tareas.Excepciones;
using Dalrazo.Tareas.Modelos;
using Dalrazo.Tareas.Repositorios;


namespace Dalrazo.Tareas.Servicios;

public interface IApiTareas : IRepositorioTareas
{
	/// <summary>
	/// Query object for GET /tareas: Refit turns its properties into query-string parameters under
	/// the AliasAs names. Filtros and Orden carry the text forms of Condicion and Ordenacion.
	/// </summary>
	public class Seleccion
	{
		[AliasAs("filtros")]
		public string? Filtros { get; set; }
		[AliasAs("orden")]
		public string? Orden { get; set; }
		[AliasAs("pagina")]
		public int? Pagina { get; set; }
		[AliasAs("elementos")]
		public int? Elementos { get; set; }
	}


	/// <summary>
	/// Internal, so outside the assembly only the Task and synchronous forms can be called; the
	/// ApiResponse it yields is read only by the synchronous wrapper.
	/// </summary>
	[Get("/tareas")]
	[Headers("Connection: keep-alive", "accept: application/json")]
	internal IObservable<ApiResponse<Tarea<object, object>[]>> DameTareasObservable([Query]Seleccion seleccion);
	[Get("/tareas")]
	[Headers("Connection: keep-alive", "accept: application/json")]
	public Task<Tarea<object, object>[]> DameTareasAsync([Query]Seleccion seleccion);
	public Tarea<object, object>[] DameTareas([Query]Seleccion seleccion) => Observador<Tarea<object, object>[]>
		.DameResultado(DameTareasObservable(seleccion));

	/// <summary>
	/// Builds a Seleccion from the repository's typed parameters. Filter and order become their
	/// ToString text and stay null when absent, while the paging values pass through unchanged.
	/// Example: page 2 with 20 elements and no filter gives Pagina=2, Elementos=20 and
	/// Filtros=null.
	/// </summary>
	Tarea<object, object>[] IRepositorioTareas.DameTareas(Condicion? p_filtro, Ordenacion? p_orden, int? p_pagina, int? p_elementos) => 
		DameTareas(new()
		{
			Filtros = p_filtro?.ToString(),
			Orden = p_orden?.ToString(),
			Pagina = p_pagina,
			Elementos = p_elementos,
		});
	Task<Tarea<object, object>[]> IRepositorioTareas.DameTareasAsync(Condicion? p_filtro, Ordenacion? p_orden, int? p_pagina, int? p_elementos) => 
		DameTareasAsync(new()
		{
			Filtros = p_filtro?.ToString(),
			Orden = p_orden?.ToString(),
			Pagina = p_pagina,
			Elementos = p_elementos,
		});

	/// <summary>
	/// Generic over D and R, so the body is serialized and the created task deserialized with the
	/// caller's data and result types.
	/// </summary>
	[Post("/tareas")]
	[Headers("Connection: keep-alive", "Content-Type: application/json", "Accept: application/json")]
	internal IObservable<ApiResponse<Tarea<D, R>>> CreaTareaObservable<D, R>([Body]TareaBase<D, R> p_cuerpo);
	[Post("/tareas")]
	[Headers("Connection: keep-alive", "Content-Type: application/json", "accept: application/json")]
	public Task<Tarea<D, R>> CreaTareaAsync<D, R>([Body]TareaBase<D, R> p_cuerpo);
	public Tarea<D, R> CreaTarea<D, R>(TareaBase<D, R> p_cuerpo) => Observador<Tarea<D, R>>
		.DameResultado(CreaTareaObservable(p_cuerpo));

	Tarea<D, R> IRepositorioTareas.CreaTarea<D, R>(TareaBase<D, R> p_cuerpo) => CreaTarea(p_cuerpo);
	Task<Tarea<D, R>> IRepositorioTareas.CreaTareaAsync<D, R>(TareaBase<D, R> p_cuerpo) => CreaTareaAsync(p_cuerpo);


	/// <summary>
	/// PUT with the code in the path; the string body of the response is discarded by both the void
	/// wrapper and the Task form.
	/// </summary>
	[Put("/tareas/{tarea_cod}")]
	[Headers("Connection: keep-alive", "Content-Type: application/json", "accept: application/json")]
	internal IObservable<ApiResponse<string>> ModificaTareaObservable<D, R>([AliasAs("tarea_cod")]long p_tarea_cod, [Body]TareaBase<D, R> p_cuerpo);
	[Put("/tareas/{tarea_cod}")]
	[Headers("Connection: keep-alive", "Content-Type: application/json", "accept: application/json")]
	public Task ModificaTareaAsync<D, R>([AliasAs("tarea_cod")]long p_tarea_cod, [Body]TareaBase<D, R> p_cuerpo);
	public void ModificaTarea<D, R>(long p_tarea_cod, TareaBase<D, R> p_cuerpo) => Observador<string>
		.DameResultado(ModificaTareaObservable(p_tarea_cod, p_cuerpo));

	void IRepositorioTareas.ModificaTarea<D, R>(long p_tarea_cod, TareaBase<D, R> p_cuerpo) => ModificaTarea(p_tarea_cod, p_cuerpo);
	Task IRepositorioTareas.ModificaTareaAsync<D, R>(long p_tarea_cod, TareaBase<D, R> p_cuerpo) => ModificaTareaAsync(p_tarea_cod, p_cuerpo);


	/// <summary>
	/// This read deserializes data and result as object; the generic overload on the same route
	/// lets the caller pick D and R instead.
	/// </summary>
	[Get("/tareas/{tarea_cod}")]
	[Headers("Connection: keep-alive", "accept: application/json")]
	internal IObservable<ApiResponse<Tarea<object, object>>> DameTareaObservable([AliasAs("tarea_cod")]long p_tarea_cod);
	[Get("/tareas/{tarea_cod}")]
	[Headers("Connection: keep-alive", "accept: application/json")]
	public Task<Tarea<object, object>> DameTareaAsync([AliasAs("tarea_cod")]long p_tarea_cod);
	public Tarea<object, object> DameTarea(long p_tarea_cod) => Observador<Tarea<object, object>>
		.DameResultado(DameTareaObservable(p_tarea_cod));

	Tarea<object, object> IRepositorioTareas.DameTarea(long p_tarea_cod) => DameTarea(p_tarea_cod);
	Task<Tarea<object, object>> IRepositorioTareas.DameTareaAsync(long p_tarea_cod) => DameTareaAsync(p_tarea_cod);


	[Get("/tareas/{tarea_cod}")]
	[Headers("Connection: keep-alive", "accept: application/json")]
	internal IObservable<ApiResponse<Tarea<D, R>>> DameTareaObservable<D, R>([AliasAs("tarea_cod")]long p_tarea_cod);
	[Get("/tareas/{tarea_cod}")]
	[Headers("Connection: keep-alive", "accept: application/json")]
	public Task<Tarea<D, R>> DameTareaAsync<D, R>([AliasAs("tarea_cod")]long p_tarea_cod);
	public Tarea<D, R> DameTarea<D, R>(long p_tarea_cod) => Observador<Tarea<D, R>>
		.DameResultado(DameTareaObservable<D, R>(p_tarea_cod));

	Tarea<D, R> IRepositorioTareas.DameTarea<D, R>(long p_tarea_cod) => DameTarea<D, R>(p_tarea_cod);
	Task<Tarea<D, R>> IRepositorioTareas.DameTareaAsync<D, R>(long p_tarea_cod) => DameTareaAsync<D, R>(p_tarea_cod);

	/// <summary>
	/// DELETE returns a string body that EliminaTarea discards; the repository's EliminaTarea and
	/// EliminaTareaAsync both forward here.
	/// </summary>
	[Delete("/tareas/{tarea_cod}")]
	[Headers("Connection: keep-alive", "accept: application/json")]
	internal IObservable<ApiResponse<string>> EliminaTareaObservable([AliasAs("tarea_cod")]long p_tarea_cod);
	[Delete("/tareas/{tarea_cod}")]
	[Headers("Connection: keep-alive", "accept: application/json")]
	public Task EliminaTareaAsync([AliasAs("tarea_cod")]long p_tarea_cod);
	public void EliminaTarea(long p_tarea_cod) => Observador<string>
		.DameResultado(EliminaTareaObservable(p_tarea_cod));

	void IRepositorioTareas.EliminaTarea(long p_tarea_cod) => EliminaTarea(p_tarea_cod);

	Task IRepositorioTareas.EliminaTareaAsync(long p_tarea_cod) => EliminaTareaAsync(p_tarea_cod);
}
