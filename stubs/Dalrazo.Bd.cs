// Stand-in for the maker's library Dalrazo.Bd, which can't be had: only the members that Dalrazo.Tareas calls.
using Dalrazo.Bd.Servicios;
using System.Data;
using System.Data.Common;

namespace Dalrazo.Bd.Modelos
{
    /// <summary>
    /// Controladores de base de datos.
    /// </summary>
    public enum ControladorBD
    {
        /// <summary>
        /// Base de datos en memoria de EF Core.
        /// </summary>
        MemoriaRam,

        /// <summary>
        /// SQLite.
        /// </summary>
        Sqlite,

        /// <summary>
        /// Oracle con Oracle Managed Data Access.
        /// </summary>
        OracleManagedDataAccess
    }
}

namespace Dalrazo.Bd.Servicios
{
    /// <summary>
    /// Unidad de trabajo: ejecuta funciones dentro de una transacción.
    /// </summary>
    public interface IUnidadDeTrabajo
    {
        /// <summary>
        /// Transacción de la ejecución en curso.
        /// </summary>
        DbTransaction Transaccion { get; }

        /// <summary>
        /// Ejecuta la función dentro de una transacción.
        /// </summary>
        T Ejecuta<T>(Func<T> p_funcion);
    }
}

namespace Dalrazo.Bd
{
    /// <summary>
    /// Unidad de trabajo sobre una conexión.
    /// </summary>
    public class UnidadDeTrabajo : IUnidadDeTrabajo
    {
        private readonly DbConnection conexion;
        private DbTransaction? transaccion;

        /// <summary>
        /// Crea la unidad de trabajo.
        /// </summary>
        /// <param name="p_conexion">Conexión a la base de datos.</param>
        public UnidadDeTrabajo(DbConnection p_conexion)
        {
            conexion = p_conexion;
        }

        /// <inheritdoc/>
        public DbTransaction Transaccion => transaccion ?? throw new InvalidOperationException("No hay transacción en curso");

        /// <summary>
        /// Abre la conexión si está cerrada, ejecuta la función y confirma; ante una excepción deshace y la relanza.
        /// </summary>
        public T Ejecuta<T>(Func<T> p_funcion)
        {
            if (conexion.State == ConnectionState.Closed)
            {
                conexion.Open();
            }
            using (transaccion = conexion.BeginTransaction())
            {
                try
                {
                    T v_resultado = p_funcion();
                    transaccion.Commit();
                    return v_resultado;
                }
                catch
                {
                    transaccion.Rollback();
                    throw;
                }
                finally
                {
                    transaccion = null;
                }
            }
        }
    }
}

namespace Dalrazo.Bd.Llamadas
{
    /// <summary>
    /// Stand-in for the database package PARAM_PKG: reads the table PARAMETROS (PARAMETROS.sql).
    /// </summary>
    public static class Param_pkg
    {
        /// <summary>
        /// Devuelve el valor del parámetro.
        /// </summary>
        /// <param name="p_transaccion">Transacción en curso.</param>
        /// <param name="p_nombre">Nombre del parámetro.</param>
        public static string DAME_PARAM(DbTransaction p_transaccion, string p_nombre)
        {
            using DbCommand v_comando = p_transaccion.Connection!.CreateCommand();
            v_comando.Transaction = p_transaccion;
            v_comando.CommandText = "SELECT VALOR FROM PARAMETROS WHERE NOMBRE = :p_nombre";
            DbParameter v_parametro = v_comando.CreateParameter();
            v_parametro.ParameterName = "p_nombre";
            v_parametro.Value = p_nombre;
            v_comando.Parameters.Add(v_parametro);
            return (string)v_comando.ExecuteScalar()!;
        }
    }
}
