// Starts the stand-in for the web OCR services: WebOcrServer [port] [tesseract]. It serves on
// 127.0.0.1 until stopped; point the robot settings YandexUrl and OCRSpaceUrl at it.
using WebOcrServer;

int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
string tesseract = args.Length > 1 ? args[1] : "tesseract";

using var server = new OcrServer(port, tesseract);
server.Start();
Console.WriteLine($"Web OCR stand-in on http://127.0.0.1:{port}/ (Yandex Vision, Yandex OCR, OCR.space)");
await server.WaitForShutdownAsync();
