/*
 * Gives a task type with no type parameters whose constructor takes its data and result as object
 * and hands every argument unchanged to its generic base.
 */
using System;

namespace Dalrazo.Tareas.Modelos
{
    public class Tarea : Tarea<object>
    {
        public Tarea() : base() { }

#nullable disable

        /// <summary>
        /// Nullable warnings are off around this constructor, so callers may pass null description,
        /// data, result or error without warnings, and nothing is checked here.
        /// </summary>
        public Tarea(long p_Cod, DateTime p_fechaCreacion, string p_descripcion, object p_datos, EstadoDeTarea p_estado,
                                        DateTime? p_fechaInicio, DateTime? p_fechaFin, object p_resultado, ErrorDeTarea p_error)
                : base(p_Cod, p_fechaCreacion, p_descripcion, p_datos, p_estado, p_fechaInicio, p_fechaFin, p_resultado, p_error) { }

#nullable enable
    }
}
