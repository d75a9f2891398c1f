using Dalrazo.Filtros;
using Dalrazo.Inyecciones;
using Dalrazo.Tareas.Modelos;
using Dalrazo.Tareas.Repositorios;
using Dalrazo.Tareas.Repositorios.Contextos;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json;

namespace Dalrazo.Tareas.Pruebas;

public class RepositorioTareasPruebas
{
    [Theory]
    [InlineData("Sqlite")]
    [InlineData("MemoriaRam")]
    public void GuardaModificaLeeListaYEliminaTareas(string p_controlador)
    {
        using var v_conexion = new SqliteConnection("Data Source=:memory:");
        v_conexion.Open();
        // Registro como lo hace un back end: los configuradores [Servicio], Contexto y DbContext resuelto a él.
        var v_servicios = new ServiceCollection();
        v_servicios.AñadeServicios(typeof(Contexto).Assembly);
        v_servicios.AddDbContext<Contexto>(p_opciones =>
        {
            if (p_controlador == "Sqlite") p_opciones.UseSqlite(v_conexion);
            else p_opciones.UseInMemoryDatabase(Guid.NewGuid().ToString());
        });
        v_servicios.AddScoped<DbContext>(p_proveedor => p_proveedor.GetRequiredService<Contexto>());
        v_servicios.AddSingleton(new JsonSerializerOptions(JsonSerializerDefaults.Web));
        v_servicios.AddScoped<IRepositorioTareas, RepositorioTareas>();
        using ServiceProvider v_proveedor = v_servicios.BuildServiceProvider();
        using IServiceScope v_scope = v_proveedor.CreateScope();
        v_scope.ServiceProvider.GetRequiredService<Contexto>().Database.EnsureCreated();
        GuardaModificaLeeListaYElimina(v_scope.ServiceProvider.GetRequiredService<IRepositorioTareas>());
    }

    /// <summary>
    /// Crea tres tareas, modifica dos, las lee con y sin tipos, lista una página filtrada y ordenada, vuelve una a Pendiente y elimina otra.
    /// </summary>
    internal static long[] GuardaModificaLeeListaYElimina(IRepositorioTareas p_repositorio)
    {
        long[] v_cods = Enumerable.Range(1, 3)
            .Select(i => p_repositorio.CreaTarea(new TareaBase<int[], int>($"Tarea {i}", [i], EstadoDeTarea.Pendiente, null, null, 0, null)).Cod)
            .ToArray();
        foreach (long v_cod in new[] { v_cods[0], v_cods[2] })
        {
            p_repositorio.ModificaTarea(v_cod, new TareaBase<int[], int>("Fallida", [(int)v_cod], EstadoDeTarea.Fallida, null, null, 7,
                new ErrorDeTarea { Mensaje = "Mal", Codigo = "01" }));
        }

        Tarea<int[], int> v_tipada = p_repositorio.DameTarea<int[], int>(v_cods[0]);
        Assert.Equal(("Fallida", EstadoDeTarea.Fallida, 7, "01"), (v_tipada.Descripcion, v_tipada.Estado, v_tipada.Resultado, v_tipada.Error?.Codigo));
        Assert.Equal([(int)v_cods[0]], v_tipada.Datos);
        Assert.Equal($"[{v_cods[1]}]", JsonSerializer.Serialize(p_repositorio.DameTarea(v_cods[1]).Datos));
        Assert.Null(p_repositorio.DameTarea(v_cods[1]).Error);

        // Las dos fallidas, de mayor a menor Cod, en páginas de una: la segunda página es la primera tarea.
        Tarea<object, object>[] v_pagina = p_repositorio.DameTareas(new Condicion("Estado == 21"), new Ordenacion("Cod desc"), 2, 1);
        Assert.Equal([v_cods[0]], v_pagina.Select(p => p.Cod));

        // Volver a Pendiente sin datos ni error borra lo guardado.
        p_repositorio.ModificaTarea(v_cods[2], new TareaBase<int[], int>("Otra vez", null!, EstadoDeTarea.Pendiente, null, null, 0, null));
        Assert.True(p_repositorio.DameTarea<int[], int>(v_cods[2]) is { Estado: EstadoDeTarea.Pendiente, Datos: null, Error: null });

        p_repositorio.EliminaTarea(v_cods[1]);
        Assert.Null(p_repositorio.DameTarea(v_cods[1]));
        Assert.Equal(2, p_repositorio.DameTareas(null, null, null, null).Length);
        return v_cods;
    }
}
