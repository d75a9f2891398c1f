using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using Dalrazo.Tareas.Configuraciones;
using System.Security.Claims;
using System.Threading.Channels;

namespace Dalrazo.Tareas.Servicios
{
    /// <summary>
    /// Servicio de tareas en segundo plano limitadas
    /// </summary>
    public class ServicioDeTareasEncoladasLimitadas : ServicioDeTareasEncoladas<OpcionesDeTareasEncoladasLimitadas>
    {
        /// <summary>
        /// Crea el servicio de tareas encoladas limitadas
        /// </summary>
        /// <param name="p_opciones">Opciones de configuración de encolado</param>
        /// <param name="p_proveedorDeServicios">Servicio para inyección de dependencias</param>
        /// <param name="p_contextAccesor">Accesor al contexto de petición</param>
        public ServicioDeTareasEncoladasLimitadas(IOptions<OpcionesDeTareasEncoladasLimitadas> p_opciones, IServiceProvider p_proveedorDeServicios, IHttpContextAccessor p_contextAccesor)
            : base(p_opciones, p_proveedorDeServicios, p_contextAccesor) { }

        /// <summary>
        /// Builds the bounded channel from the options. When the channel holds Capacidad items, the
        /// FullMode taken from Modo decides whether writers wait or items are dropped.
        /// </summary>
        protected override Channel<(ClaimsPrincipal, Func<ClaimsPrincipal, CancellationToken, Task>)> InicializaCanal(OpcionesDeTareasEncoladasLimitadas p_opciones)
        {
            // SingleReader and SingleWriter only let the channel optimise. Setting them true while
            // several threads read or write breaks the channel's guarantees.
            return Channel.CreateBounded<(ClaimsPrincipal, Func<ClaimsPrincipal, CancellationToken, Task>)>(
                new BoundedChannelOptions(p_opciones.Capacidad)
                {
                    FullMode = p_opciones.Modo.ABoundedChannelFullMode(),
                    AllowSynchronousContinuations = p_opciones.PermitirContinuacionesSincronas,
                    SingleReader = p_opciones.ReaderUnico,
                    SingleWriter = p_opciones.WriterUnico
                }
            );
        }
    }
}
