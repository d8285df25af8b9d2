// Stand-in for CoreWCF's ASP.NET Core hosting extensions (see CoreWCF.cs).
using System;
using CoreWCF.Configuration;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace CoreWCF.Configuration
{
    public static class ServiceModelHostingExtensions
    {
        public static IWebHostBuilder UseNetNamedPipe(this IWebHostBuilder webHostBuilder, Action<NamedPipeOptions> configure)
        {
            NamedPipeOptions options = new NamedPipeOptions();
            configure(options);
            return webHostBuilder.ConfigureServices(services => services.AddSingleton(options));
        }

        public static IServiceCollection AddServiceModelServices(this IServiceCollection services)
        {
            return services.AddSingleton<ServiceBuilder>();
        }

        /// <summary>
        /// Registers nothing in this stub, unlike CoreWCF, which adds the services that publish the
        /// service's metadata.
        /// </summary>
        public static IServiceCollection AddServiceModelMetadata(this IServiceCollection services)
        {
            return services;
        }

        public static IApplicationBuilder UseServiceModel(this IApplicationBuilder app, Action<IServiceBuilder> configureServices)
        {
            configureServices(app.ApplicationServices.GetRequiredService<ServiceBuilder>());
            return app;
        }
    }
}
