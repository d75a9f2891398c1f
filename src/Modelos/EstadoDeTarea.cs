using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dalrazo.Tareas.Modelos;

/// <summary>
/// Estado de la tarea.
/// Si el estado es menor que 10 es que todavia no se ha empezado o no no se va ha empezar.
/// Si el estado es menor que 20 es que la tarea se ha interrumpido por el codigo o por el usuario.
/// Si el estado es mayor que 20 es que esta en un estado final.
/// </summary>
[JsonConverter(typeof(JsonStringEnumMemberConverter))]
public enum EstadoDeTarea
{
    /// <summary>
    /// La tarea se encuentra en cola/o se va ha ejecutar.
    /// </summary>
    [EnumMember(Value = "Pendiente")]
    Pendiente = 0,

    /// <summary>
    /// La la tarea se ha descartado, no se va ha ejecutar.
    /// </summary>
    [EnumMember(Value = "Descartada")]
    Descartada = 1,

    /// <summary>
    /// La tarea se esta ejecutando.
    /// </summary>
    [EnumMember(Value = "EnEjecucion")]
    EnEjecucion = 10,

    /// <summary>
    /// La tarea se ha interrumpido por la aplicación
    /// </summary>        
    [EnumMember(Value = "Interrumpida")]
    Interrumpida = 11,

    /// <summary>
    /// La tarea se ha ejecuto correctamente y continene los datos de resultado correspondiente.
    /// </summary>
    [EnumMember(Value = "Finalizada")]
    Finalizada = 20,

    /// <summary>
    /// La tarea ha retornado con un error y contine los datos del error ocurrido.
    /// </summary>
    [EnumMember(Value = "Fallida")]
    Fallida = 21
}
