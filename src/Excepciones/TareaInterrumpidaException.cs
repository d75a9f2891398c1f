namespace Dalrazo.Tareas.Excepciones;

/// <summary>
/// Excepción que notifica de la interrupción en la tarea retornando opcionalmente un resultado parcial.
/// </summary>
public class TareaInterrumpidaException<T> : TareaInterrumpidaException
{
    /// <summary>
    /// Resultado parcial que retornar en caso de error.
    /// </summary>
    public T ResultadoParcial { get; }


    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="p_mensaje">Descripción del error.</param>
    /// <param name="p_resultadoParcial">Resultado parcial retornado.</param>
    public TareaInterrumpidaException(string p_mensaje, T p_resultadoParcial)
        : base(p_mensaje)
    {
        // An interruption carries no error code, only the message and the partial result, so
        // handlers can tell it apart from a failure by type rather than by code.
        ResultadoParcial = p_resultadoParcial;
    }
}

/// <summary>
/// Excepción que notifica de la interrupcion en la tarea.
/// </summary>
public class TareaInterrumpidaException : Exception
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public TareaInterrumpidaException() { }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="p_mensaje">Descripción del error.</param>
    public TareaInterrumpidaException(string p_mensaje)
        : base(p_mensaje)
    {
    }
}
