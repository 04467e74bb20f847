CREATE TABLE IF NOT EXISTS Vehiculos (
    id_Vehiculo INTEGER PRIMARY KEY,
    nombre_Vehiculo TEXT NOT NULL,
    velocidad_Max REAL NOT NULL,
    altitud_Max REAL,
    cantidad_Turbinas INTEGER,
    cantidad_Pueblos INTEGER
);
