/*
 * Runs /sumas end to end against each IServicioDeTareas implementation, polling GET
 * /tareas/{tarea_cod} until each task reaches a final state.
 */
using Dalrazo.Tareas.Modelos;

namespace Dalrazo.Tareas.Pruebas;

public class ServiciosDeTareasPruebas
{
    [Fact]
    public async Task EnParaleloLaSumaAcabaFinalizada()
    {
        using var v_anfitrion = new Anfitrion("ServicioDeTareasEnParalelo");
        HttpClient v_cliente = v_anfitrion.CreateClient();

        // 1 + 2 + 3 must end Finalizada with result 6.
        Tarea<int[], int> v_tarea = await v_anfitrion.LanzaSuma(v_cliente, 1, 2, 3);
        Tarea<int[], int> v_final = await v_anfitrion.EsperaFinal(v_cliente, v_tarea.Cod);

        Assert.Equal((EstadoDeTarea.Finalizada, 6), (v_final.Estado, v_final.Resultado));
    }

    [Fact]
    public async Task LaColaIlimitadaEjecutaLasTareasUnaTrasOtra()
    {
        using var v_anfitrion = new Anfitrion("ServicioDeTareasEncoladasIlimitadas");
        HttpClient v_cliente = v_anfitrion.CreateClient();

        Tarea<int[], int> v_primera = await v_anfitrion.LanzaSuma(v_cliente, 1, 2);
        // Both tasks are queued before either is awaited, so the second must wait behind the
        // first.
        Tarea<int[], int> v_segunda = await v_anfitrion.LanzaSuma(v_cliente, 3, 4);
        v_primera = await v_anfitrion.EsperaFinal(v_cliente, v_primera.Cod);
        v_segunda = await v_anfitrion.EsperaFinal(v_cliente, v_segunda.Cod);

        Assert.Equal((EstadoDeTarea.Finalizada, 3, EstadoDeTarea.Finalizada, 7), (v_primera.Estado, v_primera.Resultado, v_segunda.Estado, v_segunda.Resultado));
        // Shows the tasks ran one after the other: the second did not start before the first
        // ended.
        Assert.True(v_segunda.FechaInicio >= v_primera.FechaFin);
    }

    [Fact]
    public async Task LaColaLimitadaDescartaLaTareaQueNoCabe()
    {
        // Capacity 1 leaves room in the queue for a single waiting task.
        using var v_anfitrion = new Anfitrion("ServicioDeTareasEncoladasLimitadas",
            ("TareasEncoladasLimitadas:Capacidad", "1"), ("TareasEncoladasLimitadas:Modo", "Espera"));
        HttpClient v_cliente = v_anfitrion.CreateClient();

        // La primera se ejecuta, la segunda ocupa el único hueco y la tercera no cabe.
        int[] v_numeros = Enumerable.Range(1, 10).ToArray();
        // Ten numbers at 200 ms each keep the first sum running for about two seconds, so it is
        // still busy when the third arrives.
        await v_anfitrion.LanzaSuma(v_cliente, v_numeros);
        await v_anfitrion.LanzaSuma(v_cliente, v_numeros);
        Tarea<int[], int> v_tercera = await v_anfitrion.LanzaSuma(v_cliente, v_numeros);

        // The task that did not fit is expected to end in the Descartada state, not run.
        Assert.Equal(EstadoDeTarea.Descartada, (await v_anfitrion.EsperaFinal(v_cliente, v_tercera.Cod)).Estado);
    }
}
