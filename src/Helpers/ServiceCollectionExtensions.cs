/*
 * Registers the Recursive Input module: it records the module's name and version, taken from the
 * three static properties, with VersionHelper. It then adds AutoMapper, scanning the assembly of
 * RecursiveInputMapperDefinition for mappings.
 */
using Velranex.Core.Views.Helpers;
using Microsoft.Extensions.DependencyInjection;
using AutoMapper;
using Velranex.RecursiveInput.Implementation.Helpers;

namespace Velranex.RecursiveInput.Views.Helpers;

public static class ServiceCollectionExtensions
{
	public static int MajorVersion { get; } = 1;
	public static int MinorVersion { get; } = 0;
	public static int PatchVersion { get; } = 1;

	public static IServiceCollection AddFendaRaRecursiveInput(this IServiceCollection services)
	{
		VersionHelper.AddVelranexModule(services, new VelranexModuleDescriptor
		{
			Name = "Recursive Input",
			Description = "Recursive Input module",
			MajorVersion = MajorVersion,
			MinorVersion = MinorVersion,
			PatchVersion = PatchVersion
		});
		services = services.AddAutoMapper(cfg =>
			{
				// With AllowNullCollections set, a null source collection is mapped to null
				// instead of an empty collection.
				cfg.AllowNullCollections = true;
			},
			typeof(RecursiveInputMapperDefinition));

		return services;
	}
}
