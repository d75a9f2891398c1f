using Dalrazo.Tareas.Modelos;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using System.Net.Http.Json;

namespace Dalrazo.Tareas.Pruebas;

/// <summary>
/// El host de ejemplo con el servicio de tareas y los ajustes dados, sobre un fichero SQLite propio.
/// </summary>
public class Anfitrion : WebApplicationFactory<Program>
{
    private readonly string fichero = Path.Combine(Path.GetTempPath(), $"tareas-{Guid.NewGuid()}.db");
    private readonly (string, string)[] ajustes;

    public Anfitrion(string p_servicio, params (string, string)[] p_ajustes)
    {
        ajustes = [("ServicioDeTareas", p_servicio), ("ConnectionStrings:Tareas", $"Data Source={fichero}"), .. p_ajustes];
    }

    protected override void ConfigureWebHost(IWebHostBuilder p_constructor)
    {
        foreach ((string v_clave, string v_valor) in ajustes)
        {
            p_constructor.UseSetting(v_clave, v_valor);
        }
    }

    /// <summary>
    /// Lanza una suma por su ruta.
    /// </summary>
    public async Task<Tarea<int[], int>> LanzaSuma(HttpClient p_cliente, params int[] p_numeros)
    {
        HttpResponseMessage v_respuesta = await p_cliente.PostAsJsonAsync("/sumas", p_numeros);
        return (await v_respuesta.EnsureSuccessStatusCode().Content.ReadFromJsonAsync<Tarea<int[], int>>())!;
    }

    /// <summary>
    /// Lee la tarea en GET /tareas/{tarea_cod} hasta que está en un estado final.
    /// </summary>
    public async Task<Tarea<int[], int>> EsperaFinal(HttpClient p_cliente, long p_cod)
    {
        for (int i = 0; i < 200; i++)
        {
            var v_tarea = (await p_cliente.GetFromJsonAsync<Tarea<int[], int>>($"/tareas/{p_cod}"))!;
            if (v_tarea.Estado is not (EstadoDeTarea.Pendiente or EstadoDeTarea.EnEjecucion))
            {
                return v_tarea;
            }
            await Task.Delay(50);
        }
        throw new TimeoutException($"La tarea {p_cod} no ha terminado");
    }

    protected override void Dispose(bool p_liberando)
    {
        base.Dispose(p_liberando);
        SqliteConnection.ClearAllPools();
        File.Delete(fichero);
    }
}
