/*
 * Builds a web host that registers the Dalrazo.Tareas classes, a SQLite Contexto, the task
 * repository and the queue options, then serves CRUD routes over IRepositorioTareas and a /sumas
 * route that runs work through IServicioDeTareas. The IServicioDeTareas implementation is chosen
 * at startup from a type name in configuration. That same singleton is started by the host as a
 * background service. The database schema is created before the app begins taking requests.
 */
using Dalrazo.Filtros;
using Dalrazo.Inyecciones;
using Dalrazo.Tareas.Configuraciones;
using Dalrazo.Tareas.Excepciones;
using Dalrazo.Tareas.Modelos;
using Dalrazo.Tareas.Repositorios;
using Dalrazo.Tareas.Repositorios.Contextos;
using Dalrazo.Tareas.Servicios;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;

// Host de ejemplo: registra las clases de Dalrazo.Tareas, sirve la API de tareas y lanza tareas de suma.
WebApplicationBuilder v_constructor = WebApplication.CreateBuilder(args);
IConfiguration v_configuracion = v_constructor.Configuration;

v_constructor.Services.AddHttpContextAccessor();
// Registers every class in the assembly that carries ServicioAttribute, each with the service type
// and lifetime the attribute gives.
v_constructor.Services.AñadeServicios(typeof(IServicioDeTareas).Assembly);
v_constructor.Services.AddDbContext<Contexto>(p_opciones => p_opciones.UseSqlite(v_configuracion.GetConnectionString("Tareas")));
// Anything that asks for the base DbContext gets the same scoped Contexto instance, so both names
// share one change tracker per scope.
v_constructor.Services.AddScoped<DbContext>(p_proveedor => p_proveedor.GetRequiredService<Contexto>());
// A single set of web-default JSON options is shared by every consumer that asks for
// JsonSerializerOptions.
v_constructor.Services.AddSingleton(new JsonSerializerOptions(JsonSerializerDefaults.Web));
v_constructor.Services.AddScoped<IRepositorioTareas, RepositorioTareas>();
v_constructor.Services.Configure<OpcionesDeTareasEncoladasIlimitadas>(v_configuracion.GetSection("TareasEncoladasIlimitadas"));
v_constructor.Services.Configure<OpcionesDeTareasEncoladasLimitadas>(v_configuracion.GetSection("TareasEncoladasLimitadas"));
// ServicioDeTareas: ServicioDeTareasEnParalelo, ServicioDeTareasEncoladasIlimitadas o ServicioDeTareasEncoladasLimitadas.
v_constructor.Services.AddSingleton(typeof(IServicioDeTareas),
    typeof(IServicioDeTareas).Assembly.GetType($"Dalrazo.Tareas.Servicios.{v_configuracion["ServicioDeTareas"]}", true)!);
// The singleton above comes from the ServicioDeTareas setting; GetType with true makes startup
// throw if no such type exists. Resolving it here makes the instance that accepts tasks from
// requests the same one the host starts and stops.
v_constructor.Services.AddHostedService(p_proveedor => p_proveedor.GetRequiredService<IServicioDeTareas>());

WebApplication v_aplicacion = v_constructor.Build();

using (IServiceScope v_scope = v_aplicacion.Services.CreateScope())
{
    // Contexto is scoped, so a short-lived scope supplies it; EnsureCreated builds the schema only
    // when the database does not exist yet.
    v_scope.ServiceProvider.GetRequiredService<Contexto>().Database.EnsureCreated();
}

// An absent Filtros or Orden in the query string is passed on as null instead of being wrapped in
// a Condicion or Ordenacion.
v_aplicacion.MapGet("/tareas", (IRepositorioTareas p_repositorio, [AsParameters] IApiTareas.Seleccion p_seleccion) =>
    p_repositorio.DameTareasAsync(
        p_seleccion.Filtros == null ? null : new Condicion(p_seleccion.Filtros),
        p_seleccion.Orden == null ? null : new Ordenacion(p_seleccion.Orden),
        p_seleccion.Pagina,
        p_seleccion.Elementos));
// Binding to object type arguments lets any JSON shape for data and result through.
v_aplicacion.MapPost("/tareas", (IRepositorioTareas p_repositorio, TareaBase<object, object> p_cuerpo) =>
    p_repositorio.CreaTareaAsync(p_cuerpo));
v_aplicacion.MapGet("/tareas/{tarea_cod}", (IRepositorioTareas p_repositorio, [FromRoute(Name = "tarea_cod")] long p_tarea_cod) =>
    p_repositorio.DameTareaAsync(p_tarea_cod));
v_aplicacion.MapPut("/tareas/{tarea_cod}", (IRepositorioTareas p_repositorio, [FromRoute(Name = "tarea_cod")] long p_tarea_cod, TareaBase<object, object> p_cuerpo) =>
    p_repositorio.ModificaTareaAsync(p_tarea_cod, p_cuerpo));
v_aplicacion.MapDelete("/tareas/{tarea_cod}", (IRepositorioTareas p_repositorio, [FromRoute(Name = "tarea_cod")] long p_tarea_cod) =>
    p_repositorio.EliminaTareaAsync(p_tarea_cod));

// Lanza una tarea que suma los números uno a uno; un número negativo la hace fallar con la suma parcial.
v_aplicacion.MapPost("/sumas", (IServicioDeTareas p_servicio, int[] p_numeros, [FromQuery(Name = "guardado")] IServicioDeTareas.Guardado? p_guardado) =>
    p_servicio.EjecutaTarea<int[], int>("Suma", p_numeros, async (CancellationToken p_token) =>
    {
        int v_suma = 0;
        foreach (int v_numero in p_numeros)
        {
            // For example, [1, 2, -3] fails with the partial sum 3, because the check runs before
            // the number is added.
            if (v_numero < 0)
            {
                throw new TareaFallidaException<int>("01", $"Número negativo: {v_numero}", v_suma);
            }
            // Each number costs 200 ms, so ten numbers run for about two seconds; passing the
            // token lets a stop cancel the wait.
            await Task.Delay(200, p_token);
            v_suma += v_numero;
        }
        // The sum becomes the task result; when the guardado query value is absent,
        // GuardadoPermananente is used.
        return v_suma;
    }, p_guardado ?? IServicioDeTareas.Guardado.GuardadoPermananente));

v_aplicacion.Run();
