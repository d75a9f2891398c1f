using System.Text.Json.Serialization;

namespace Dalrazo.Tareas.Modelos;

/// <summary>
/// Modelo tarea con id de creación y datos de fecha de creación de la tarea
/// </summary>
public class Tarea<D, R>
    : TareaBase<D, R>
{
    /// <summary>
    /// Constructor por defecto.
    /// </summary>
    public Tarea() : base()
    {
    }

    /// <summary>
    /// Constructor con todos los datos.
    /// </summary>
    public Tarea(
        long p_Cod,
        DateTime p_fechaCreacion,
        string? p_descripcion,
        D p_datos,
        EstadoDeTarea p_estado,
        DateTime? p_fechaInicio,
        DateTime? p_fechaFin,
        R p_resultado,
        ErrorDeTarea? p_error)
        : base(p_descripcion, p_datos, p_estado, p_fechaInicio, p_fechaFin, p_resultado, p_error)
    {
        // Cod and FechaCreacion are set after the base constructor has filled the shared body, so
        // a record rebuilt from a TareaBase keeps its input, state, timings, result and error and
        // only gains its identity and creation time here.
        Cod = p_Cod;
        // Nothing checks this date against FechaInicio or FechaFin; the caller supplies all three,
        // so their order is whatever the creator passes in.
        FechaCreacion = p_fechaCreacion;
    }

    /// <summary>
    /// Constructor para reutilizar el cuerpo de la tarea.
    /// </summary>
    public Tarea(long p_Cod, DateTime p_fechaCreacion, TareaBase<D, R> p_base)
        : this(p_Cod, p_fechaCreacion, p_base.Descripcion, p_base.Datos, p_base.Estado, p_base.FechaInicio, p_base.FechaFin, p_base.Resultado, p_base.Error)
    {
    }

    /// <summary>
    /// Cod de la tarea.
    /// </summary>
    [JsonPropertyName("cod")]
    public long Cod { get; set; }

    /// <summary>
    /// Fecha de creación de la tarea.
    /// </summary>
    [JsonPropertyName("fecha_creacion")]
    public DateTime FechaCreacion { get; set; }
}
