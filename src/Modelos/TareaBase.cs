using System.Text.Json.Serialization;

namespace Dalrazo.Tareas.Modelos;

/// <summary>
/// Modelo base de la tarea.
/// </summary>
public class TareaBase<D, R>
{
    /// <summary>
    /// Constructor por defecto.
    /// </summary>
    public TareaBase()
    {
    }

    /// <summary>
    /// Constructor con todos los datos.
    /// </summary>
    public TareaBase(
        string? p_descripcion,
        D p_datos,
        EstadoDeTarea p_estado,
        DateTime? p_fechaInicio,
        DateTime? p_fechaFin,
        R p_resultado,
        ErrorDeTarea? p_error)
    {
        // All seven fields are copied as given with no validation, so a record may hold a final
        // state such as Fallida with a null Error, or FechaFin earlier than FechaInicio.
        Descripcion = p_descripcion;
        Datos = p_datos;
        Estado = p_estado;
        FechaInicio = p_fechaInicio;
        FechaFin = p_fechaFin;
        // Resultado is of type R and may be default for value types, so a zero or false result
        // cannot be told apart from "no result yet" without looking at Estado.
        Resultado = p_resultado;
        // A null Error is the only sign of success; callers that set Fallida are expected to fill
        // it, because the state alone carries no code or message.
        Error = p_error;
    }


    /// <summary>
    /// Descripción de la tarea.
    /// </summary>
    [JsonPropertyName("descripcion")]
    public string? Descripcion { get; set; }

    /// <summary>
    /// Datos de la tarea.
    /// </summary>
    [JsonPropertyName("datos")]
    public D Datos { get; set; }

    /// <summary>
    /// Estado de la tarea.
    /// </summary>
    [JsonPropertyName("estado")]
    public EstadoDeTarea Estado { get; set; }

    /// <summary>
    /// Fecha de inicio de la tarea.
    /// </summary>
    [JsonPropertyName("fecha_inicio")]
    public DateTime? FechaInicio { get; set; }

    /// <summary>
    /// Fecha de fin de la tarea.
    /// </summary>
    [JsonPropertyName("fecha_fin")]
    public DateTime? FechaFin { get; set; }

    /// <summary>
    /// Resultado de la tarea, se respondera si la tarea no ha finalizado.
    /// </summary>
    [JsonPropertyName("resultado")]
    public R Resultado { get; set; }

    /// <summary>
    /// Error de ejecución de la tarea, si queda nulo es que no ha habido error.
    /// </summary>
    [JsonPropertyName("error")]
    public ErrorDeTarea? Error { get; set; }
}
