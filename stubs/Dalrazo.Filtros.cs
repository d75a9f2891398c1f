// Stand-in for the maker's library Dalrazo.Filtros, which can't be had: only the members that Dalrazo.Tareas calls.
namespace Dalrazo.Filtros;

/// <summary>
/// Condición de filtrado: un predicado de System.Linq.Dynamic.Core sobre la fila, p. ej. <c>Estado == 20</c>.
/// </summary>
public class Condicion
{
    private readonly string texto;

    /// <summary>
    /// Crea la condición.
    /// </summary>
    /// <param name="p_texto">Predicado de la condición.</param>
    public Condicion(string p_texto)
    {
        texto = p_texto;
    }

    /// <inheritdoc/>
    public override string ToString() => texto;
}

/// <summary>
/// Ordenación: una ordenación de System.Linq.Dynamic.Core, p. ej. <c>Cod desc</c>.
/// </summary>
public class Ordenacion
{
    private readonly string texto;

    /// <summary>
    /// Crea la ordenación.
    /// </summary>
    /// <param name="p_texto">Texto de la ordenación.</param>
    public Ordenacion(string p_texto)
    {
        texto = p_texto;
    }

    /// <inheritdoc/>
    public override string ToString() => texto;
}
