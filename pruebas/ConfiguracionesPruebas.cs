/*
 * Checks that ServicioDeRutaDeApiTareas.DameUrl reads its URL from the options or from a
 * PARAMETROS row, and that each ModoLimitado value maps to its BoundedChannelFullMode. The row
 * lives in an in-memory SQLite database.
 */
using Dalrazo.Bd;
using Dalrazo.Tareas.Configuraciones;
using Dalrazo.Tareas.Servicios;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Options;
using System.Threading.Channels;
using static Dalrazo.Tareas.Configuraciones.OpcionesDeTareasEncoladasLimitadas;

namespace Dalrazo.Tareas.Pruebas;

public class ConfiguracionesPruebas
{
    [Fact]
    public void DameUrlTomaLaDeLasOpcionesOElParametroSinSuBarraFinal()
    {
        // An in-memory SQLite database exists only while its connection stays open, so this
        // connection is kept open for the whole test.
        using var v_conexion = new SqliteConnection("Data Source=:memory:");
        v_conexion.Open();
        using (SqliteCommand v_comando = v_conexion.CreateCommand())
        {
            // The script from PARAMETROS.sql runs first in the same command, then the row is
            // inserted.
            v_comando.CommandText = File.ReadAllText("PARAMETROS.sql") + "INSERT INTO PARAMETROS (NOMBRE, VALOR) VALUES ($nombre, $valor);";
            v_comando.Parameters.AddWithValue("$nombre", "DALRAZO_API_URL_TAREAS");
            v_comando.Parameters.AddWithValue("$valor", "http://127.0.0.1:5000/");
            v_comando.ExecuteNonQuery();
        }
        var v_unidadDeTrabajo = new UnidadDeTrabajo(v_conexion);

        Assert.Equal("http://127.0.0.1:5000", new ServicioDeRutaDeApiTareas(v_unidadDeTrabajo, Options.Create(new OpcionesDeApiTareas())).DameUrl());
        // A URL set in the options takes precedence and keeps its trailing slash.
        Assert.Equal("http://127.0.0.1:5001/", new ServicioDeRutaDeApiTareas(v_unidadDeTrabajo,
            Options.Create(new OpcionesDeApiTareas { Url = "http://127.0.0.1:5001/" })).DameUrl());
    }

    [Theory]
    [InlineData(ModoLimitado.Espera, BoundedChannelFullMode.Wait)]
    [InlineData(ModoLimitado.EliminaMasNueva, BoundedChannelFullMode.DropNewest)]
    [InlineData(ModoLimitado.EliminaMasVieja, BoundedChannelFullMode.DropOldest)]
    [InlineData(ModoLimitado.EliminaAñadida, BoundedChannelFullMode.DropWrite)]
    public void ABoundedChannelFullModeTraduceCadaModo(ModoLimitado p_modo, BoundedChannelFullMode p_esperado)
    {
        Assert.Equal(p_esperado, p_modo.ABoundedChannelFullMode());
    }

    [Fact]
    public void ABoundedChannelFullModeRechazaUnModoNoDefinido()
    {
        // 9 is outside the declared ModoLimitado values and must raise NotImplementedException
        // rather than map to some mode.
        Assert.Throws<NotImplementedException>(() => ((ModoLimitado)9).ABoundedChannelFullMode());
    }
}
