// Stand-in for the maker's library Dalrazo.Redes.Refit, which can't be had: only the members that Dalrazo.Tareas calls.
using Dalrazo.Redes.Refit.Excepciones;
using Refit;
using System.Net;
using System.Reactive.Linq;

namespace Dalrazo.Redes.Refit.Excepciones
{
    /// <summary>
    /// Excepción de una llamada a una API que no ha ido bien.
    /// </summary>
    public class LlamadaFallidaException : Exception
    {
        /// <summary>
        /// Crea la excepción.
        /// </summary>
        /// <param name="p_codigoDeEstado">Código de estado de la respuesta, nulo si no la hubo.</param>
        /// <param name="p_mensaje">Descripción del error.</param>
        /// <param name="p_interna">Excepción de origen.</param>
        public LlamadaFallidaException(HttpStatusCode? p_codigoDeEstado, string p_mensaje, Exception? p_interna)
            : base(p_mensaje, p_interna)
        {
            CodigoDeEstado = p_codigoDeEstado;
        }

        /// <summary>
        /// Código de estado de la respuesta.
        /// </summary>
        public HttpStatusCode? CodigoDeEstado { get; }
    }
}

namespace Dalrazo.Redes.Refit.Servicios
{
    /// <summary>
    /// Espera las respuestas observables de Refit.
    /// </summary>
    public static class Observador<T>
    {
        /// <summary>
        /// Espera la respuesta y devuelve su contenido si la llamada ha ido bien.
        /// </summary>
        /// <exception cref="LlamadaFallidaException">La llamada no ha ido bien.</exception>
        public static T DameResultado(IObservable<ApiResponse<T>> p_respuesta)
        {
            using ApiResponse<T> v_respuesta = p_respuesta.Wait();
            if (!v_respuesta.IsSuccessful)
            {
                throw new LlamadaFallidaException(v_respuesta.StatusCode, v_respuesta.Error?.Message ?? v_respuesta.ReasonPhrase ?? "", v_respuesta.Error);
            }
            return v_respuesta.Content!;
        }
    }
}
