/*
 * Adds one vehicle row to dbo.Vehiculos from the body of a PUT request. Each body property goes to
 * one column through a named SQL parameter, so values never become part of the SQL text. No value
 * is supplied for id_Vehiculo, which leaves that column to the table itself. Success answers 200
 * OK with a message, and any exception answers 400 with its text.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;

namespace ListaWebApi.Controllers
{
    [Route("Vehiculos/[controller]")]
    [ApiController]
    public class InsertarVehiculo: ControllerBase
    {
        /// <summary>
        /// This is the request body. Only nombre and velMax carry [Required]. If altMax, cantTurb
        /// or cantPue are omitted, they keep their default of 0 and that 0 is stored.
        /// </summary>
        public class ParModIns
        {
            [Required]
            public string nombre { get; set; }
            [Required]
            public float velMax { get; set; }
            public float altMax { get; set; }
            public long cantTurb { get; set; }
            public long cantPue { get; set; }
        }
        [HttpPut]
        public IActionResult Post(ParModIns par)
        {
            try
            {
                using SqlConnection conn = new SqlConnection("Data Source=sqlhost.example\\SQLEXPRESS;" +
                    "Initial Catalog=BitacoraVehiculo;" +
                    "Integrated Security=true;");
                conn.Open();
                string query ="INSERT INTO dbo.Vehiculos (nombre_Vehiculo,velocidad_Max,altitud_Max,cantidad_Turbinas,cantidad_Pueblos) VALUES" +
                    "(@nombre," +
                    " @velMax," +
                    " @altMax," +
                    " @cantTurb," +
                    " @cantPue)";
                SqlCommand cmd= new SqlCommand(query, conn);
                // AddWithValue infers each SQL type from the CLR value, so float is sent as real
                // and long as bigint.
                cmd.Parameters.AddWithValue("@nombre", par.nombre);
                cmd.Parameters.AddWithValue("@velMax", par.velMax);
                cmd.Parameters.AddWithValue("@altMax", par.altMax);
                cmd.Parameters.AddWithValue("@cantTurb", par.cantTurb);
                cmd.Parameters.AddWithValue("@cantPue", par.cantPue);
                // The affected-row count is ignored; reaching the next line only means the insert
                // ran without throwing.
                cmd.ExecuteNonQuery();
                conn.Close();
                ContentResult cR = new ContentResult();
                cR.Content = "Se insertó el vehículo deseado";
                return Ok(cR);

            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }


    }
}
