using System.Threading.Channels;

namespace Dalrazo.Tareas.Configuraciones;

/// <summary>
/// Opciones comunes para la cola de ejecución de tareas.
/// </summary>
public abstract class OpcionesDeTareasEncoladas
{
    /// <summary>
    /// Permite que las continuaciones se ejecuten de forma sincrona.
    /// Según la documentación no debería.
    /// </summary>
    public bool PermitirContinuacionesSincronas { get; set; } = true;

    /// <summary>
    /// Solo se permite un unico escritor simultaneo.
    /// </summary>
    public bool WriterUnico { get; set; } = true;

    /// <summary>
    /// Solo se permite un unico lector simultaneo.
    /// </summary>
    public bool ReaderUnico { get; set; } = true;
}

/// <summary>
/// Opciones para la cola limitada de ejecución de tareas.
/// </summary>
public class OpcionesDeTareasEncoladasLimitadas
    : OpcionesDeTareasEncoladas
{
    /// <summary>
    /// Tamaño maximo de la cola.
    /// </summary>
    public int Capacidad { get; set; }

    /// <summary>
    /// Modo de funcionamiento de la cola cuando no cabe la tarea.
    /// </summary>
    public ModoLimitado Modo { get; set; }


    /// <summary>
    /// Posibles modos de funcionamiento de la cola cuando no cabe la tarea.
    /// </summary>
    public enum ModoLimitado
    {
        /// <summary>
        /// Espera a que haya un hueco en la cola.
        /// </summary>
        Espera = 0,

        /// <summary>
        /// Elimina la más nueva.
        /// </summary>
        EliminaMasNueva,

        /// <summary>
        /// Elimina la más vieja.
        /// </summary>
        EliminaMasVieja,

        /// <summary>
        /// Ignora la tarea que se queria añadir.
        /// </summary>
        EliminaAñadida
    }
}

/// <summary>
/// Opciones para la cola ilimitada de ejecución de tareas.
/// </summary>
public class OpcionesDeTareasEncoladasIlimitadas
    : OpcionesDeTareasEncoladas
{
}
