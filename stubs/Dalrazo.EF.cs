// Stand-in for the maker's library Dalrazo.EF, which can't be had: only the members that Dalrazo.Tareas calls.
using Dalrazo.Bd.Modelos;
using Dalrazo.Filtros;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Linq.Dynamic.Core;

namespace Dalrazo.EF
{
    /// <summary>
    /// Extensiones de las consultas.
    /// </summary>
    public static class QueryableExtensions
    {
        /// <summary>
        /// Aplica a la consulta el filtro, la ordenación y la página (la primera es la 1) que no sean nulos.
        /// </summary>
        public static IQueryable<T> Aplica<T>(this IQueryable<T> p_consulta, Condicion? p_filtro, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
        {
            if (p_filtro != null)
            {
                p_consulta = p_consulta.Where(p_filtro.ToString());
            }
            if (p_orden != null)
            {
                p_consulta = p_consulta.OrderBy(p_orden.ToString());
            }
            if (p_pagina != null && p_elementos != null)
            {
                p_consulta = p_consulta.Skip((p_pagina.Value - 1) * p_elementos.Value).Take(p_elementos.Value);
            }
            return p_consulta;
        }
    }
}

namespace Dalrazo.EF.Servicios
{
    /// <summary>
    /// Configurador del modelo de un contexto para un controlador de base de datos.
    /// </summary>
    public interface IConfiguradorDeContextoBd<TContexto> where TContexto : DbContext
    {
        /// <summary>
        /// Controlador de base de datos al que se aplica.
        /// </summary>
        ControladorBD Controlador { get; }

        /// <summary>
        /// Configura el modelo.
        /// </summary>
        void Configura(ModelBuilder p_constructor);
    }

    /// <summary>
    /// Configurador de una entidad de un contexto.
    /// </summary>
    public abstract class ConfiguradorDeContextoBd<TContexto, TModelo> : IConfiguradorDeContextoBd<TContexto>
        where TContexto : DbContext where TModelo : class
    {
        /// <inheritdoc/>
        public abstract ControladorBD Controlador { get; }

        /// <inheritdoc/>
        public void Configura(ModelBuilder p_constructor) => Configura(p_constructor.Entity<TModelo>());

        /// <summary>
        /// Configura la entidad.
        /// </summary>
        protected virtual void Configura(EntityTypeBuilder<TModelo> p_entidad)
        {
        }
    }

    /// <summary>
    /// Contexto que aplica los configuradores del controlador activo.
    /// </summary>
    public class ContextoBd<TContexto> : DbContext where TContexto : DbContext
    {
        private readonly IEnumerable<IConfiguradorDeContextoBd<TContexto>> configuradores;

        /// <summary>
        /// Crea el contexto.
        /// </summary>
        public ContextoBd(DbContextOptions<TContexto> p_opciones, IEnumerable<IConfiguradorDeContextoBd<TContexto>> p_configuradores)
            : base(p_opciones)
        {
            configuradores = p_configuradores;
        }

        /// <inheritdoc/>
        protected override void OnModelCreating(ModelBuilder p_constructor)
        {
            ControladorBD? v_controlador = Database.ProviderName switch
            {
                "Microsoft.EntityFrameworkCore.InMemory" => ControladorBD.MemoriaRam,
                "Microsoft.EntityFrameworkCore.Sqlite" => ControladorBD.Sqlite,
                "Oracle.EntityFrameworkCore" => ControladorBD.OracleManagedDataAccess,
                _ => null
            };
            foreach (var v_configurador in configuradores.Where(p => p.Controlador == v_controlador))
            {
                v_configurador.Configura(p_constructor);
            }
        }
    }
}
