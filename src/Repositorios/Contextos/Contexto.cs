/*
 * Entity Framework context for the task tables; it hands every injected
 * IConfiguradorDeContextoBd<Contexto>, such as both ConfiguracionDeTarea classes, to ContextoBd.
 */
using Microsoft.EntityFrameworkCore;
using Dalrazo.EF.Servicios;

namespace Dalrazo.Tareas.Repositorios.Contextos
{
	public class Contexto : ContextoBd<Contexto>
	{
		public Contexto(
			DbContextOptions<Contexto> p_opciones,
			IEnumerable<IConfiguradorDeContextoBd<Contexto>> p_configuradores)
			: base(p_opciones, p_configuradores) { }
	}
}
