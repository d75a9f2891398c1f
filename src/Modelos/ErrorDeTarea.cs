namespace Dalrazo.Tareas.Modelos;

/// <summary>
/// Modelo de los errores de la tarea.
/// </summary>
public class ErrorDeTarea
{
    /// <summary>
    /// Mensaje descriptivo del error. Debe ser claro para el usuario final. 
    /// Si el front debe mostrar un mensaje personalizado, este campo sera el utilizado.
    /// </summary>
    public string? Mensaje { get; set; }

    /// <summary>
    /// Código del error provocado, util para codificar los errores.
    /// </summary>
    public string? Codigo { get; set; }

    /// <summary>
    /// Detalle del error provocado, util para hacer un logging más detallado y posiblemente desarrollador.
    /// </summary>
    public string? Detalle { get; set; }
}
