namespace Dalrazo.Tareas.Configuraciones;

/// <summary>
/// Opciones de configuración para la API de tareas
/// </summary>
public class OpcionesDeApiTareas
{
    /// <summary>
    /// Url base a la API de tareas.
    /// No es necesario que tenga la barra final '/'
    /// </summary>
    public string Url { get; set; } = "";

    /// <summary>
    /// Nombre del parametro Url en el fichero de configuración para poder realizarle override.
    /// </summary>
    public string NombreParametroUrl { get; set; } = "DALRAZO_API_URL_TAREAS";
}
