using System.Threading.Channels;

namespace Dalrazo.Tareas.Configuraciones;


/// <summary>
/// Metodos de extensión para el modo limitado.
/// </summary>
public static class ModoLimitadoExtensions
{
    /// <summary>
    /// Devuelve el correspondiente BoundedChannelFullMode del modo limitado.
    /// </summary>
    /// <param name="p_modo">Modo original.</param>
    /// <returns>BoundedChannelFullMode equivalente al modo original.</returns>
    /// <exception cref="NotImplementedException"></exception>
    public static BoundedChannelFullMode ABoundedChannelFullMode(this OpcionesDeTareasEncoladasLimitadas.ModoLimitado p_modo)
    {
        // Each queue mode maps one to one onto a BoundedChannelFullMode; EliminaAñadida becomes
        // DropWrite, which discards the item being written rather than one already queued.
        switch (p_modo)
        {
            case OpcionesDeTareasEncoladasLimitadas.ModoLimitado.Espera:
                return BoundedChannelFullMode.Wait;
            case OpcionesDeTareasEncoladasLimitadas.ModoLimitado.EliminaMasNueva:
                return BoundedChannelFullMode.DropNewest;
            case OpcionesDeTareasEncoladasLimitadas.ModoLimitado.EliminaMasVieja:
                return BoundedChannelFullMode.DropOldest;
            case OpcionesDeTareasEncoladasLimitadas.ModoLimitado.EliminaAñadida:
                return BoundedChannelFullMode.DropWrite;
            default:
                // Any value outside the four named members, such as an integer cast into the enum
                // from configuration, throws instead of silently choosing a drop policy.
                throw new NotImplementedException();
        }
    }
}
