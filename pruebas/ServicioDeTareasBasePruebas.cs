/*
 * Tests how the task service turns delegate exceptions into state, error and partial result, and
 * when a task's row outlives its run. It uses the unlimited queue of the example host. Ejecuta
 * first sets a request context and runs the delegate. It then queues a no-save witness task and
 * waits for it, because one-at-a-time execution means the first task has already finished and
 * saved. DameFilas reads the saved rows through a fresh scoped repository. A row that does not
 * exist comes back as null.
 */
using Dalrazo.Tareas.Excepciones;
using Dalrazo.Tareas.Modelos;
using Dalrazo.Tareas.Repositorios;
using Dalrazo.Tareas.Servicios;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using static Dalrazo.Tareas.Servicios.IServicioDeTareas.Guardado;

namespace Dalrazo.Tareas.Pruebas;

/// <summary>
/// Las reglas de ServicioDeTareasBase, con delegados propios, en el IServicioDeTareas del host (la cola ilimitada).
/// </summary>
public class ServicioDeTareasBasePruebas : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own host and its own SQLite
    /// file.
    /// </summary>
    private readonly Anfitrion anfitrion = new("ServicioDeTareasEncoladasIlimitadas");

    public ServicioDeTareasBasePruebas()
    {
        // Creating a client forces the host to build and start, so the queue is running and the
        // schema exists before any test touches Services.
        anfitrion.CreateClient();
    }

    public void Dispose() => anfitrion.Dispose();

    /// <summary>
    /// Ejecuta el delegado dentro de un contexto de petición y espera a que la cola lo termine del todo.
    /// </summary>
    private Tarea<object, int> Ejecuta(Delegate p_delegado, IServicioDeTareas.Guardado p_guardado)
    {
        var v_servicio = anfitrion.Services.GetRequiredService<IServicioDeTareas>();
        // Gives EjecutaTarea a request context, as it would have during a real request.
        anfitrion.Services.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext();
        Tarea<object, int> v_tarea = v_servicio.EjecutaTarea<object, int>("Prueba", null!, p_delegado, p_guardado);
        // La cola ejecuta de una en una: cuando el testigo acaba, la tarea anterior ha terminado con su guardado.
        Tarea<object, int> v_testigo = v_servicio.EjecutaTarea<object, int>("Testigo", null!, (CancellationToken p_token) => Task.FromResult(0), SinGuardado);
        // Waits at most 10 seconds; if the witness never finishes, the test fails here instead of
        // reading half-written rows.
        Assert.True(SpinWait.SpinUntil(() => v_testigo.Estado == EstadoDeTarea.Finalizada, 10000));
        return v_tarea;
    }

    private Tarea<object, int>[] DameFilas(params long[] p_cods)
    {
        using IServiceScope v_scope = anfitrion.Services.CreateScope();
        // The repository is scoped, so it is taken from a new scope rather than from the root
        // provider.
        IRepositorioTareas v_repositorio = v_scope.ServiceProvider.GetRequiredService<IRepositorioTareas>();
        return p_cods.Select(p => v_repositorio.DameTarea<object, int>(p)).ToArray();
    }

    [Fact]
    public void LaExcepcionDelDelegadoDecideEstadoErrorYResultadoParcial()
    {
        // The partial result 3 carried by the exception must be stored along with code "07" and
        // message "Fallo".
        long v_fallida = Ejecuta((CancellationToken p_token) => Task.FromException<int>(new TareaFallidaException<int>("07", "Fallo", 3)), GuardadoPermananente).Cod;
        long v_interrumpida = Ejecuta((CancellationToken p_token) => Task.FromException<int>(new TareaInterrumpidaException<int>("Parada", 4)), GuardadoPermananente).Cod;
        long v_inesperada = Ejecuta((CancellationToken p_token) => Task.FromException<int>(new InvalidOperationException("Roto")), GuardadoPermananente).Cod;

        Tarea<object, int>[] v_filas = DameFilas(v_fallida, v_interrumpida, v_inesperada);
        Assert.Equal((EstadoDeTarea.Fallida, "07", "Fallo", 3), (v_filas[0].Estado, v_filas[0].Error?.Codigo, v_filas[0].Error?.Mensaje, v_filas[0].Resultado));
        // An interrupted task keeps its partial result 4 and stores no error.
        Assert.Equal((EstadoDeTarea.Interrumpida, 4, null), (v_filas[1].Estado, v_filas[1].Resultado, v_filas[1].Error));
        // Any other exception still marks the task Fallida, with code "00" and the exception's
        // message.
        Assert.Equal((EstadoDeTarea.Fallida, "00", "Roto"), (v_filas[2].Estado, v_filas[2].Error?.Codigo, v_filas[2].Error?.Mensaje));
    }

    /// <summary>
    /// Rows: SinGuardado never keeps the row; GuardadoHastaFinalizarCorrectamente removes it after
    /// success but keeps it after failure; GuardadoHastaFinalizar removes it even after failure.
    /// </summary>
    [Theory]
    [InlineData(SinGuardado, false, false)]
    [InlineData(GuardadoHastaFinalizarCorrectamente, false, false)]
    [InlineData(GuardadoHastaFinalizarCorrectamente, true, true)]
    [InlineData(GuardadoHastaFinalizar, true, false)]
    public void ElGuardadoDecideSiQuedaLaFila(IServicioDeTareas.Guardado p_guardado, bool p_falla, bool p_quedaFila)
    {
        Tarea<object, int> v_tarea = Ejecuta((CancellationToken p_token) =>
            p_falla ? Task.FromException<int>(new TareaFallidaException("01", "Fallo")) : Task.FromResult(1), p_guardado);

        // The Tarea object returned by EjecutaTarea is expected to show the final state once the
        // queue has run it.
        Assert.Equal(p_falla ? EstadoDeTarea.Fallida : EstadoDeTarea.Finalizada, v_tarea.Estado);
        Assert.Equal(p_quedaFila, DameFilas(v_tarea.Cod)[0] != null);
    }

    [Fact]
    public void UnDelegadoSinTokenOQueNoDevuelveTareaSeRechazaSinGuardarNada()
    {
        // The first delegate takes no CancellationToken, and the second returns an int instead of
        // a Task. Both must throw ArgumentException at once.
        Assert.Throws<ArgumentException>(() => Ejecuta(() => Task.FromResult(1), GuardadoPermananente));
        Assert.Throws<ArgumentException>(() => Ejecuta((CancellationToken p_token) => 1, GuardadoPermananente));

        using IServiceScope v_scope = anfitrion.Services.CreateScope();
        // After both rejections the table must be empty, so neither delegate left a row behind.
        Assert.Empty(v_scope.ServiceProvider.GetRequiredService<IRepositorioTareas>().DameTareas(null, null, null, null));
    }
}
