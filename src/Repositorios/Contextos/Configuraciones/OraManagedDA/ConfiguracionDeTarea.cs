/*
 * Maps the Tarea row model onto the TAREAS table for the Oracle managed data access driver. The
 * Servicio attribute registers it as a singleton IConfiguradorDeContextoBd<Contexto>, so it is
 * among the configurators that Contexto receives through its constructor.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.DependencyInjection;
using Dalrazo.Bd.Modelos;
using Dalrazo.Inyecciones.Atributos;
using Dalrazo.EF.Servicios;

namespace Dalrazo.Tareas.Repositorios.Contextos.Configuraciones.OraManagedDA
{
    [Servicio(typeof(IConfiguradorDeContextoBd<Contexto>), ServiceLifetime.Singleton)]
    public class ConfiguracionDeTarea : ConfiguradorDeContextoBd<Contexto, Modelos.Tarea>
    {
        public const string TABLA = "TAREAS";

        /// <summary>
        /// Tags this mapping for OracleManagedDataAccess; the Sqlite twin declares the same table
        /// and key for Sqlite.
        /// </summary>
        public override ControladorBD Controlador => ControladorBD.OracleManagedDataAccess;

        /// <summary>
        /// Mapea la fila a la tabla TABLA, con la clave Cod generada al añadir.
        /// </summary>
        protected override void Configura(EntityTypeBuilder<Modelos.Tarea> p_entidad)
        {
            p_entidad.ToTable(TABLA).HasKey(p => p.Cod);
            // The database fills Cod on insert, so a new Tarea keeps Cod at 0 until it is saved.
            p_entidad.Property(p => p.Cod).ValueGeneratedOnAdd();
        }
    }
}
