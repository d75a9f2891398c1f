/*
 * Runs the shared repository scenario through a Refit IApiTareas client against the in-process
 * host, so the HTTP client must meet the same IRepositorioTareas contract.
 */
using Dalrazo.Redes.Refit.Excepciones;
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

        long[] v_cods = RepositorioTareasPruebas.GuardaModificaLeeListaYElimina(v_api);

        // Eliminar una tarea que ya no está hace fallar la llamada.
        Assert.Throws<LlamadaFallidaException>(() => v_api.EliminaTarea(v_cods[1]));
    }
}
