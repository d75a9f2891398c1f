using Dalrazo.Filtros;
using Dalrazo.Redes.Refit.Excepciones;
using Dalrazo.Tareas.Modelos;
using Dalrazo.Tareas.Repositorios;
using Dalrazo.Tareas.Servicios;
using Refit;

namespace Dalrazo.Tareas.Pruebas;

public class ApiTareasPruebas
{
    [Fact]
    public void IApiTareasGuardaModificaLeeListaYEliminaContraElHost()
    {
        using var v_anfitrion = new Anfitrion("ServicioDeTareasEnParalelo");
        IRepositorioTareas v_api = RestService.For<IApiTareas>(v_anfitrion.CreateClient());

        long[] v_cods = Enumerable.Range(1, 3)
            .Select(i => v_api.CreaTarea(new TareaBase<int[], int>($"Tarea {i}", [i], EstadoDeTarea.Pendiente, null, null, 0, null)).Cod)
            .ToArray();
        foreach (long v_cod in new[] { v_cods[0], v_cods[2] })
        {
            v_api.ModificaTarea(v_cod, new TareaBase<int[], int>("Finalizada", [4, 5], EstadoDeTarea.Finalizada, null, DateTime.UtcNow, 9, null));
        }

        Tarea<int[], int> v_tipada = v_api.DameTarea<int[], int>(v_cods[0]);
        Assert.Equal(("Finalizada", EstadoDeTarea.Finalizada, 9), (v_tipada.Descripcion, v_tipada.Estado, v_tipada.Resultado));
        Assert.Equal([4, 5], v_tipada.Datos);

        // Las dos finalizadas, de mayor a menor Cod, en páginas de una: la segunda página es la primera tarea.
        Tarea<object, object>[] v_pagina = v_api.DameTareas(new Condicion("Estado == 20"), new Ordenacion("Cod desc"), 2, 1);
        Assert.Equal([v_cods[0]], v_pagina.Select(p => p.Cod));

        v_api.EliminaTarea(v_cods[1]);
        Assert.Null(v_api.DameTarea(v_cods[1]));
        // Eliminar una tarea que ya no está hace fallar la llamada.
        Assert.Throws<LlamadaFallidaException>(() => v_api.EliminaTarea(v_cods[1]));
    }
}
