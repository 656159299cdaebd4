global using IndigoFaceCollector.Models;
