using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Dalrazo.Bd.Modelos;
using Dalrazo.EF.Servicios;
using Dalrazo.Inyecciones.Atributos;
using Dalrazo.Tareas.Repositorios.Contextos.Modelos;

namespace Dalrazo.Tareas.Repositorios.Contextos.Configuraciones.EnMemoria;

/// <summary>
/// Configurador para el contexto de la BD de tareas en memoria.
/// </summary>
[Servicio(typeof(IConfiguradorDeContextoBd<Contexto>))]
public class ConfiguracionDeTarea
    : ConfiguradorDeContextoBd<Contexto, Modelos.Tarea>
{
    /// <summary>
    /// Nombre de la tabla -> PARAM_PKG.
    /// </summary>
    public const string TABLA = "TAREAS";

    /// <inheritdoc/>
    public override ControladorBD Controlador => ControladorBD.MemoriaRam;

    /// <summary>
    /// Mapea la fila a la tabla TABLA, con la clave Cod generada al añadir.
    /// </summary>
    protected override void Configura(EntityTypeBuilder<Modelos.Tarea> p_entidad)
    {
        p_entidad.ToTable(TABLA).HasKey(p => p.Cod);
        p_entidad.Property(p => p.Cod).ValueGeneratedOnAdd();
    }
}
