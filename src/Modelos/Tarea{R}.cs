/*
 * Tarea whose input data is typed object; constructors only forward to the base.
 */
using System;

namespace Dalrazo.Tareas.Modelos
{
    public class Tarea<R> : Tarea<object, R>
    {
        public Tarea() : base() { }

#nullable disable

        /// <summary>
        /// Declared with the nullable context disabled, so its reference parameters are oblivious
        /// and take null without warnings.
        /// </summary>
        public Tarea(long p_Cod, DateTime p_fechaCreacion, string p_descripcion, object p_datos, EstadoDeTarea p_estado,
                                        DateTime? p_fechaInicio, DateTime? p_fechaFin, R p_resultado, ErrorDeTarea p_error)
                : base(p_Cod, p_fechaCreacion, p_descripcion, p_datos, p_estado, p_fechaInicio, p_fechaFin, p_resultado, p_error) { }

#nullable enable
    }
}
