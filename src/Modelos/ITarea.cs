/*
 * Read-only task record: input data, state, timings, result and error.
 */
using System;

namespace Dalrazo.Tareas.Modelos
{
    /// <summary>
    /// Covariant R lets ITarea&lt;D, string&gt; serve as ITarea&lt;D, object&gt;.
    /// </summary>
    public interface ITarea<D, out R>
    {
        long Cod { get; }
        DateTime Fecha_creacion { get; }
        string Descripcion { get; }
        D Datos { get; }
        EstadoDeTarea Estado { get; }
        DateTime? Fecha_inicio { get; }
        DateTime? Fecha_fin { get; }
        R Resultado { get; }
        ErrorDeTarea Error { get; }
    }
}
