/*
 * Exercises the Vehiculos web API end to end through an in-memory test server and checks its
 * effects by reading the SQLite file BitacoraVehiculo.db directly. xUnit builds a new instance for
 * each test, so the constructor rebuilds the table before every test. Requests go out through
 * Enviar with a JSON body and replies are read with Mensaje. Most tests end by asserting through
 * Abiertas that no handle to the database file stays open.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using Xunit;

namespace ListaWebApi.Tests
{
    public class VehiculosTests : IClassFixture<WebApplicationFactory<Startup>>
    {
        private readonly HttpClient client;

        public VehiculosTests(WebApplicationFactory<Startup> factory)
        {
            client = factory.CreateClient();
            // Dropping and re-running the script gives each test only its own rows, and a test
            // that drops the table, as the insert test does, leaves no trace for the next one.
            Consultar("DROP TABLE IF EXISTS Vehiculos;" + System.IO.File.ReadAllText("BitacoraVehiculo.sql"));
        }

        /// <summary>
        /// Opens its own unpooled connection, disposed on return, so it leaves no handle for
        /// Abiertas to count. ExecuteScalar yields the first column of the first row; SQLite
        /// returns count(*) as a long, hence the 1L and 0L expectations.
        /// </summary>
        private static object Consultar(string sql)
        {
            using SqliteConnection conn = new SqliteConnection("Data Source=BitacoraVehiculo.db;Pooling=False");
            conn.Open();
            return new SqliteCommand(sql, conn).ExecuteScalar();
        }

        private static int Abiertas()
        {
            // Linux only: each entry of /proc/self/fd is an open descriptor of this process and
            // links to the file it refers to, so a nonzero count means some connection to the
            // database was left open.
            return new System.IO.DirectoryInfo("/proc/self/fd").GetFiles().Count(f => f.LinkTarget?.EndsWith("BitacoraVehiculo.db") == true);
        }

        private async Task<HttpResponseMessage> Enviar(HttpMethod metodo, string ruta, object cuerpo)
        {
            // The body is JSON even for DELETE, since the tests pass every argument, including the
            // id, in it.
            return await client.SendAsync(new HttpRequestMessage(metodo, "/Vehiculos/" + ruta) { Content = JsonContent.Create(cuerpo) });
        }

        private static async Task<string> Mensaje(HttpResponseMessage respuesta)
        {
            // Reads the string under the top-level content property of the JSON reply; throws if
            // the reply has no such property.
            return JsonDocument.Parse(await respuesta.Content.ReadAsStringAsync()).RootElement.GetProperty("content").GetString();
        }

        [Fact]
        public async Task SwaggerListaLasCuatroRutas()
        {
            string doc = await client.GetStringAsync("/swagger/v1/swagger.json");
            // The quotes are part of each string, so /Vehiculos must appear as a whole path key
            // and not just as a prefix of the other routes.
            foreach (string ruta in new[] { "\"/Vehiculos\"", "\"/Vehiculos/InsertarVehiculo\"", "\"/Vehiculos/ModificarVehiculo\"", "\"/Vehiculos/EliminarVehiculo\"" })
                Assert.Contains(ruta, doc);
        }

        [Fact]
        public async Task ListarDevuelveLasFilasConSusColumnas()
        {
            await Enviar(HttpMethod.Put, "InsertarVehiculo", new { nombre = "Avion", velMax = 900 });
            await Enviar(HttpMethod.Put, "InsertarVehiculo", new { nombre = "Barco", velMax = 60, altMax = 1.5, cantTurb = 4, cantPue = 3 });
            // Compared as an exact string, so property order, names and number format such as
            // 900.0 all count; fields left out of a request come back as 0.
            Assert.Equal("[{\"id_Vehiculo\":1,\"nombre_Vehiculo\":\"Avion\",\"velocidad_Max\":900.0,\"altitud_Max\":0.0,\"cantidad_Turbinas\":0,\"cantidad_Pueblos\":0},"
                + "{\"id_Vehiculo\":2,\"nombre_Vehiculo\":\"Barco\",\"velocidad_Max\":60.0,\"altitud_Max\":1.5,\"cantidad_Turbinas\":4,\"cantidad_Pueblos\":3}]",
                await client.GetStringAsync("/Vehiculos"));
            Assert.Equal(0, Abiertas());
        }

        [Fact]
        public async Task InsertarGuardaElVehiculoYExigeNombre()
        {
            var r = await Enviar(HttpMethod.Put, "InsertarVehiculo", new { nombre = "Avion", velMax = 900, cantTurb = 2 });
            Assert.Equal("Se insertó el vehículo deseado", await Mensaje(r));
            // Concatenating in SQL yields one scalar; velocidad_Max reads back as 900.0, so it is
            // stored as a real.
            Assert.Equal("Avion|900.0|2", Consultar("select nombre_Vehiculo||'|'||velocidad_Max||'|'||cantidad_Turbinas from Vehiculos"));

            r = await Enviar(HttpMethod.Put, "InsertarVehiculo", new { velMax = 900 });
            Assert.Equal(HttpStatusCode.BadRequest, r.StatusCode);
            // The rejected request must not have added a row.
            Assert.Equal(1L, Consultar("select count(*) from Vehiculos"));

            // With the table gone the insert itself fails; the API must still answer 400 and, as
            // checked next, close its connection.
            Consultar("DROP TABLE Vehiculos");
            r = await Enviar(HttpMethod.Put, "InsertarVehiculo", new { nombre = "Avion", velMax = 900 });
            Assert.Equal(HttpStatusCode.BadRequest, r.StatusCode);
            Assert.Equal(0, Abiertas());
        }

        [Fact]
        public async Task ModificarCambiaElVehiculoOLoNoEncuentra()
        {
            Consultar("insert into Vehiculos (id_Vehiculo, nombre_Vehiculo, velocidad_Max) values (1, 'Avion', 900)");
            var r = await Enviar(HttpMethod.Post, "ModificarVehiculo", new { id = 1, nombre = "Jet", velMax = 950.5 });
            Assert.Equal("Se modificó el vehículo deseado", await Mensaje(r));
            Assert.Equal("Jet|950.5", Consultar("select nombre_Vehiculo||'|'||velocidad_Max from Vehiculos where id_Vehiculo=1"));

            // Id 2 was never inserted, so no row changes and the not-found message comes back.
            r = await Enviar(HttpMethod.Post, "ModificarVehiculo", new { id = 2, nombre = "Jet", velMax = 950.5 });
            Assert.Equal("No se encontró el vehículo deseado", await Mensaje(r));
            Assert.Equal(0, Abiertas());
        }

        [Fact]
        public async Task EliminarBorraElVehiculoOLoNoEncuentra()
        {
            Consultar("insert into Vehiculos (id_Vehiculo, nombre_Vehiculo, velocidad_Max) values (1, 'Avion', 900)");
            var r = await Enviar(HttpMethod.Delete, "EliminarVehiculo", new { id = 1 });
            Assert.Equal("Se eliminó el vehículo deseado", await Mensaje(r));
            Assert.Equal(0L, Consultar("select count(*) from Vehiculos"));

            // The same id now matches no row.
            r = await Enviar(HttpMethod.Delete, "EliminarVehiculo", new { id = 1 });
            Assert.Equal("No se encontró el vehículo deseado", await Mensaje(r));
            Assert.Equal(0, Abiertas());
        }
    }
}
