/*
 * Background service that starts each delegate at once on the thread pool instead of queuing it.
 * ExecuteAsync only stores the host's stopping token and waits until that token is cancelled.
 * EjecutaDelegado passes the stored token to every delegate, so a delegate started before
 * ExecuteAsync runs gets the default token, which is never cancelled.
 */
using Microsoft.AspNetCore.Http;
using Dalrazo.Utilidades;
using System.Diagnostics;
using System.Security.Claims;

namespace Dalrazo.Tareas.Servicios
{
    /// <summary>
    /// Servicio de tareas en paralelo
    /// </summary>
    public class ServicioDeTareasEnParalelo : ServicioDeTareasBase
    {
        private CancellationToken tokenDeCancelacion;
        
        /// <summary>
        /// Crea el servicio de tareas en paralelo
        /// </summary>
        /// <param name="p_proveedorDeServicios">Servicio para inyección de dependencias</param>
        /// <param name="p_contextAccesor">Accesor al contexto de petición</param>
        public ServicioDeTareasEnParalelo(
            IServiceProvider p_proveedorDeServicios,
            IHttpContextAccessor p_contextAccesor
        ) : base(p_proveedorDeServicios, p_contextAccesor) { }

        protected override void EjecutaDelegado(Func<ClaimsPrincipal, CancellationToken, Task> p_delegado, ClaimsPrincipal p_usuario)
        {
            #pragma warning disable
            // The task is not awaited, so exceptions thrown by the delegate are not observed here
            // and the caller gets no completion signal.
            Task.Run(() => { return p_delegado(p_usuario, tokenDeCancelacion); });
            #pragma warning restore
        }

        protected override async Task ExecuteAsync(CancellationToken p_tokenDeCancelacion)
        {
            try
            {
                tokenDeCancelacion = p_tokenDeCancelacion;
                // Waits with no timeout only to keep the service running until shutdown cancels
                // the token.
                await Task.Delay(Timeout.Infinite, p_tokenDeCancelacion);
            }
            catch (TaskCanceledException)
            {
                Trace.WriteLine("Cancelado ServicioDeTareasEnParalelo");
            }
            catch (OperationCanceledException)
            {
                Trace.WriteLine("Cancelado ServicioDeTareasEnParalelo");
            }
            catch (Exception v_ex)
            {
                v_ex.Trazar();
                Trace.WriteLine("Error inesperado en ServicioDeTareasEnParalelo");
            }
        }
    }
}
