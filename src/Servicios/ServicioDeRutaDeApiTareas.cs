/*
 * Resolves the base URL of the task API. A non-empty configured Url is used as is; otherwise the
 * parameter named by NombreParametroUrl is read from the database inside a unit of work.
 */
using Dalrazo.Bd;
using Dalrazo.Bd.Llamadas;
using Dalrazo.Bd.Servicios;
using Dalrazo.Tareas.Configuraciones;

using Microsoft.Extensions.Options;

namespace Dalrazo.Tareas.Servicios;

public class ServicioDeRutaDeApiTareas
{
	private readonly OpcionesDeApiTareas opciones;
	private readonly IUnidadDeTrabajo unidadDeTrabajo;
	public ServicioDeRutaDeApiTareas(IUnidadDeTrabajo p_unidadDeTrabajo, IOptions<OpcionesDeApiTareas> p_opciones)
	{
		opciones = p_opciones.Value;
		unidadDeTrabajo = p_unidadDeTrabajo;
	}

	public string DameUrl()
	{
		if (!string.IsNullOrEmpty(opciones.Url))
		{
			return opciones.Url;
		}

		return unidadDeTrabajo.Ejecuta(() =>
		{
			string v_url = Param_pkg.DAME_PARAM(unidadDeTrabajo.Transaccion, opciones.NombreParametroUrl);

			// Only one slash is removed, so "a/b//" becomes "a/b/".
			if (v_url.EndsWith("/"))
			{
				v_url = v_url[..^1];
			}

			return v_url;
		});
	}
}
