/*
 * Deletes one row from dbo.Vehiculos, chosen by its id_Vehiculo, in answer to an HTTP DELETE. The
 * id comes in the request body, because [ApiController] binds complex parameters from the body.
 * The action opens one connection, selects the matching rows, and runs the delete on that same
 * connection only if at least one row came back. Found or not, the reply is 200 OK with a message,
 * and any exception becomes 400.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;

namespace ListaWebApi.Controllers
{
    [Route("Vehiculos/[controller]")]
    [ApiController]
    public class EliminarVehiculo: ControllerBase
    {
        public class ParEliVeh {
            [Required]
            public long id { get; set; } }

        [HttpDelete]
        public IActionResult Post(ParEliVeh parametros)
        {
            try
            {

                using SqlConnection conn = new SqlConnection("Data Source=sqlhost.example\\SQLEXPRESS;" +
                    "Initial Catalog=BitacoraVehiculo;" +
                    "Integrated Security=true;");
                conn.Open();
                string query = "select * from dbo.Vehiculos where id_Vehiculo=@id";
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@id", parametros.id);
                SqlDataReader lec = cmd.ExecuteReader();
                DataTable tabla = new DataTable();
                // Reads every matching row into memory so that the row count can decide whether to
                // delete.
                tabla.Load(lec);

                // When no row has that id, the delete is skipped but the status is still 200 OK,
                // so callers can tell the two outcomes apart only by the message text.
                if (tabla.Rows.Count == 0)
                {
                    ContentResult cRes = new ContentResult();
                    cRes.Content = "No se encontró el vehículo deseado";
                    return Ok(cRes);
                }
                query = "delete from dbo.Vehiculos where id_Vehiculo=@id";
                cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@id", parametros.id);
                cmd.ExecuteNonQuery();
                conn.Close();
                ContentResult cR = new ContentResult();
                cR.Content = "Se eliminó el vehículo deseado";
                return Ok(cR);
            }
            catch (Exception e)
            {
                // Connection and SQL errors end up here and return 400 Bad Request carrying the
                // exception message.
                return BadRequest(e.Message);
            }
        }
    }
}
