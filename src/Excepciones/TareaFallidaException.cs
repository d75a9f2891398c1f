namespace Dalrazo.Tareas.Excepciones;

/// <summary>
/// Excepción que notifica del error en la tarea retornando opcionalmente un resultado parcial.
/// </summary>
public class TareaFallidaException<T> : TareaFallidaException
{
    /// <summary>
    /// Resultado parcial que retornar en caso de error.
    /// </summary>
    public T ResultadoParcial { get; }


    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="p_codigoDeError">Código de error a retornar.</param>
    /// <param name="p_mensaje">Descripción del error.</param>
    /// <param name="p_resultadoParcial">Resultado parcial retornado.</param>
    public TareaFallidaException(string p_codigoDeError, string p_mensaje, T p_resultadoParcial)
        : base(p_codigoDeError, p_mensaje)
    {
        // The partial result is kept alongside the error code so a failed job can still report
        // whatever it produced before stopping; it may be null or default when nothing was
        // produced.
        ResultadoParcial = p_resultadoParcial;
    }
}

/// <summary>
/// Excepción que notifica del error en la tarea.
/// </summary>
public class TareaFallidaException : Exception
{
    /// <summary>
    /// Código de error generico.
    /// </summary>
    public const string ErrorInesperado = "00";

    /// <summary>
    /// Código de error.
    /// </summary>
    public string CodigoDeError { get; }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="p_codigoDeError">Código de error a retornar.</param>
    /// <param name="p_mensaje">Descripción del error.</param>
    public TareaFallidaException(string p_codigoDeError, string p_mensaje)
        : base(p_mensaje)
    {
        // CodigoDeError is stored verbatim and may be any string; ErrorInesperado ("00") is the
        // generic code callers can use when no specific code applies.
        CodigoDeError = p_codigoDeError;
    }
}
