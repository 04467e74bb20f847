using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace ListaWebApi.Tests
{
    public class VehiculosTests : IClassFixture<WebApplicationFactory<Startup>>
    {
        private readonly HttpClient client;

        public VehiculosTests(WebApplicationFactory<Startup> factory)
        {
            client = factory.CreateClient();
        }

        [Fact]
        public async Task SwaggerListaLasCuatroRutas()
        {
            string doc = await client.GetStringAsync("/swagger/v1/swagger.json");
            foreach (string ruta in new[] { "\"/Vehiculos\"", "\"/Vehiculos/InsertarVehiculo\"", "\"/Vehiculos/ModificarVehiculo\"", "\"/Vehiculos/EliminarVehiculo\"" })
                Assert.Contains(ruta, doc);
        }
    }
}
