// Plays the caller of both jobs: EmpresaId FECabId Destinatario [LogoPeque NoimprimoAdenda docRelacionado]
using System;
using GeneXus.Application;
using GeneXus.Programs;

long empresaId = long.Parse(args[0]), feCabId = long.Parse(args[1]);
DateTime fecha = DateTime.Today;
GxContext context = new GxContext();
// An unknown name gives "", which leaves the PDF path relative to the working directory.
new prcgetparm(context).execute("DirectorioReportes", out string directorio);
// Releases the connection opened by the lookup before the two jobs run.
context.CloseConnections();
string nomPdf = directorio + "CFEID" + feCabId + ".PDF";
// Missing optional arguments become 0, 0 and "", so the logo is full size, the adenda prints and
// no related document is shown.
new rcomprobantecfeetiquetadoraimpresorafile().execute(ref empresaId, ref fecha, ref feCabId, ref nomPdf,
	args.Length > 3 ? short.Parse(args[3]) : (short)0, args.Length > 4 ? short.Parse(args[4]) : (short)0, args.Length > 5 ? args[5] : "");
// args[2] is the recipient, and the outcome comes back in error and errorMsg.
new grabarmailrensavikfactura().execute(empresaId, feCabId, args[2], out string errorMsg, out bool error);
Console.WriteLine("error " + error + " " + errorMsg);
