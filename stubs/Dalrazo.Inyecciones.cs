// Stand-in for the maker's library Dalrazo.Inyecciones, which can't be had: only the members that Dalrazo.Tareas calls.
using Dalrazo.Inyecciones.Atributos;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace Dalrazo.Inyecciones.Atributos
{
    /// <summary>
    /// Marca una clase como servicio del tipo y el ciclo de vida dados.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServicioAttribute : Attribute
    {
        /// <summary>
        /// Crea el atributo.
        /// </summary>
        /// <param name="p_tipo">Tipo con el que se registra el servicio.</param>
        /// <param name="p_cicloDeVida">Ciclo de vida del servicio.</param>
        public ServicioAttribute(Type p_tipo, ServiceLifetime p_cicloDeVida = ServiceLifetime.Scoped)
        {
            Tipo = p_tipo;
            CicloDeVida = p_cicloDeVida;
        }

        /// <summary>
        /// Tipo con el que se registra el servicio.
        /// </summary>
        public Type Tipo { get; }

        /// <summary>
        /// Ciclo de vida del servicio.
        /// </summary>
        public ServiceLifetime CicloDeVida { get; }
    }
}

namespace Dalrazo.Inyecciones
{
    /// <summary>
    /// Extensiones de la colección de servicios.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registra cada clase del ensamblado marcada con <see cref="ServicioAttribute"/>.
        /// </summary>
        public static IServiceCollection AñadeServicios(this IServiceCollection p_servicios, Assembly p_ensamblado)
        {
            foreach (Type v_clase in p_ensamblado.GetTypes())
            {
                foreach (ServicioAttribute v_atributo in v_clase.GetCustomAttributes<ServicioAttribute>())
                {
                    p_servicios.Add(new ServiceDescriptor(v_atributo.Tipo, v_clase, v_atributo.CicloDeVida));
                }
            }
            return p_servicios;
        }
    }
}
