/*
 * Row persisted in TAREAS. Cod is the generated key and Estado holds the EstadoDeTarea value; the
 * nullable dates, result and error fields stay null until set.
 */
using Dalrazo.Tareas.Modelos;

namespace Dalrazo.Tareas.Repositorios.Contextos.Modelos
{
    public class Tarea
    {
        #region Propiedades

        /// <summary>
        /// Stays 0 until the database assigns it on insert.
        /// </summary>
        public long Cod { get; set; }

        public DateTime Fecha_creacion { get; set; }

        public string? Desc { get; set; }

        public string? Datos { get; set; }

        public EstadoDeTarea Estado { get; set; }

        public DateTime? Fecha_inicio { get; set; }

        public DateTime? Fecha_fin { get; set; }

        public string? Resultado { get; set; }

        public string? Mensaje_error { get; set; }

        public string? Cod_error { get; set; }

        public string? Detalle_error { get; set; }

        #endregion
    }
}
