// Stand-in for the maker's library Dalrazo.Utilidades, which can't be had: only the members that Dalrazo.Tareas calls.
using System.Diagnostics;

namespace Dalrazo.Utilidades;

/// <summary>
/// Extensiones de las excepciones.
/// </summary>
public static class ExceptionExtensions
{
    /// <summary>
    /// Escribe la excepción en la traza.
    /// </summary>
    /// <param name="p_excepcion">Excepción que trazar.</param>
    public static void Trazar(this Exception p_excepcion)
    {
        Trace.WriteLine(p_excepcion);
    }
}
