using Dalrazo.Filtros;
using Dalrazo.Tareas.Modelos;

namespace Dalrazo.Tareas.Repositorios;

/// <summary>
/// Repositorio para gestionar las tareas.
/// </summary>
public interface IRepositorioTareas
{
    /// <summary>
    /// Dame el elenco de tareas disponibles.
    /// </summary>
    Tarea<object, object>[] DameTareas(
        Condicion? p_filtro,
        Ordenacion? p_orden,
        int? p_pagina,
        int? p_elementos);

    /// <inheritdoc cref="DameTareas(Condicion?, Ordenacion?, int?, int?)"/>
    Task<Tarea<object, object>[]> DameTareasAsync(
        Condicion? p_filtro,
        Ordenacion? p_orden,
        int? p_pagina,
        int? p_elementos);


    /// <summary>
    /// Crea una nueva tarea.
    /// </summary>
    /// <typeparam name="D">Datos de entrada para la tarea.</typeparam>
    /// <typeparam name="R">Resultado seleccionado.</typeparam>
    Tarea<D, R> CreaTarea<D, R>(TareaBase<D, R> p_cuerpo);

    /// <inheritdoc cref="CreaTarea{D, R}(TareaBase{D, R})"/>
    Task<Tarea<D, R>> CreaTareaAsync<D, R>(TareaBase<D, R> p_cuerpo);


    /// <summary>
    /// Modifica una tarea existente.
    /// </summary>
    /// <typeparam name="D">Datos de entrada para la tarea.</typeparam>
    /// <typeparam name="R">Resultado seleccionado.</typeparam>
    void ModificaTarea<D, R>(long p_tarea_cod, TareaBase<D, R> p_cuerpo);

    /// <inheritdoc cref="ModificaTarea{D, R}(long, TareaBase{D, R})"/>
    Task ModificaTareaAsync<D, R>(long p_tarea_cod, TareaBase<D, R> p_cuerpo);


    /// <summary>
    /// Dame los datos de la tarea.
    /// </summary>
    Tarea<object, object> DameTarea(long p_tarea_cod);

    /// <inheritdoc cref="DameTarea(long)"/>
    Task<Tarea<object, object>> DameTareaAsync(long p_tarea_cod);

    /// <summary>
    /// Dame los datos de la tarea.
    /// </summary>
    /// <typeparam name="D">Datos de la tarea.</typeparam>
    /// <typeparam name="R">Resultado de la tarea.</typeparam>
    Tarea<D, R> DameTarea<D, R>(long p_tarea_cod);

    /// <inheritdoc cref="DameTarea{D, R}(long)"/>
    Task<Tarea<D, R>> DameTareaAsync<D, R>(long p_tarea_cod);

    /// <summary>
    /// Elimina la tarea.
    /// </summary>
    void EliminaTarea(long p_tarea_cod);

    /// <inheritdoc cref="EliminaTarea(long)"/>
    Task EliminaTareaAsync(long p_tarea_cod);
}
