/*
 * Runs the two jobs as a caller would, against one SQLite file in a fresh temporary folder. The
 * static constructor builds that file from schema.sql and records the folder as
 * DirectorioReportes. It then adds three companies and one invoice header. The tests share this
 * file, so they run one at a time. The mail tests check saved rows through Sql, and the report
 * tests read the PDF text and images back with PdfPig.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using GeneXus.Programs;
using Microsoft.Data.Sqlite;
using UglyToad.PdfPig;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs a job as a caller does, on one SQLite database made from src/schema.sql.
public class Tests
{
	/// <summary>
	/// The trailing "/" lets file names be appended directly, both here and by the jobs, which read
	/// this value as DirectorioReportes.
	/// </summary>
	static readonly string Dir = Directory.CreateTempSubdirectory().FullName + "/";

	static Tests()
	{
		// This must be set before any job runs, because the context opens the database named by
		// GX_DB on its first command.
		Environment.SetEnvironmentVariable("GX_DB", Dir + "t.db");
		Sql(File.ReadAllText("schema.sql") + "INSERT INTO Parametros VALUES ('DirectorioReportes', @p0);" +
			"INSERT INTO Empresa VALUES (1, 'fe@acme.uy'), (2, 'b@b.uy'), (3, 'c@c.uy'); INSERT INTO PersonaJuridica VALUES (1, 'Acme Señalización'), (2, 'B'), (3, 'C');" +
			"INSERT INTO FECab VALUES (1, 7, 'A', 1234, 1520.5, 'Atención: José, Nº 5')", Dir);
	}

	/// <summary>
	/// Opens a fresh connection for each call, so it sees only committed rows. It returns the first
	/// column of the first row: text for group_concat and a long for count.
	/// </summary>
	static object Sql( string sql, params object[] values )
	{
		using SqliteConnection c = new("Data Source=" + Dir + "t.db");
		c.Open();
		SqliteCommand cmd = new(sql, c);
		for ( int i = 0; i < values.Length; i++ ) cmd.Parameters.AddWithValue("@p" + i, values[i]);
		return cmd.ExecuteScalar();
	}

	[Fact]
	public void SavesTheMailWithBothPdfsAndCommits()
	{
		// Both files exist, so the mail gets both attachments. Their content is not checked.
		File.WriteAllText(Dir + "CFEID10.PDF", "");
		File.WriteAllText(Dir + "ListaSeries10.PDF", "");
		// Two runs for company 1 must produce ids 1 and 2, which shows the first save was
		// committed before the next id was read.
		for ( int i = 0; i < 2; i++ )
		{
			new grabarmailrensavikfactura().execute(1, 10, "cliente@x.uy", out string msg, out bool error);
			Assert.False(error);
			Assert.Equal("", msg);
		}
		Assert.Equal("1,2", Sql("SELECT group_concat(MailMensajeId) FROM MailMensaje WHERE EmpresaId = 1"));
		Assert.Equal("fe@acme.uy cliente@x.uy S Se adjunta comprobante electrónico en formato PDF",
			Sql("SELECT MailMensajeFrom||' '||MailMensajeTo||' '||MailMensajeEntradaSalida||' '||MailMensajeSubject FROM MailMensaje WHERE EmpresaId = 1 AND MailMensajeId = 2"));
		Assert.Equal($"1 {Dir}CFEID10.PDF CFEID10.PDF,2 {Dir}ListaSeries10.PDF ListaSeries10.PDF",
			Sql("SELECT group_concat(MailMensajeBodyAttachmentId||' '||MailMensajeBodyAttachmentFile||' '||MailMensajeBodyAttachmentFileName) FROM MailMensajeAdjuntos WHERE EmpresaId = 1 AND MailMensajeId = 2"));
	}

	[Fact]
	public void TheSeriesListAloneKeepsId2()
	{
		// With only the series list present, its attachment id stays 2 and is not renumbered to 1.
		File.WriteAllText(Dir + "ListaSeries20.PDF", "");
		new grabarmailrensavikfactura().execute(2, 20, "x@x.uy", out _, out bool error);
		Assert.False(error);
		Assert.Equal("2", Sql("SELECT group_concat(MailMensajeBodyAttachmentId) FROM MailMensajeAdjuntos WHERE EmpresaId = 2"));
	}

	[Fact]
	public void AMissingCompanyStoresNothing()
	{
		// Company 99 has no Empresa row, so nothing may be stored.
		new grabarmailrensavikfactura().execute(99, 10, "x@x.uy", out string msg, out bool error);
		Assert.True(error);
		Assert.Equal("No existe 'Empresa'.", msg);
		// executeUdp reports the same failure as true.
		Assert.True(new grabarmailrensavikfactura().executeUdp(99, 10, "x@x.uy", out _));
		Assert.Equal(0L, Sql("SELECT count(*) FROM MailMensaje WHERE EmpresaId = 99"));
	}

	[Fact]
	public void SubmitSavesOnAPoolThread()
	{
		new grabarmailrensavikfactura().executeSubmit(3, 30, "x@x.uy", out string msg, out bool error);
		Assert.Equal(("", false), (msg, error));
		// Submit returns before saving, so this polls up to 100 times at 100 ms, about 10 seconds,
		// for the row.
		for ( int i = 0; i < 100 && (long)Sql("SELECT count(*) FROM MailMensaje WHERE EmpresaId = 3") == 0; i++ ) Thread.Sleep(100);
		Assert.Equal(1L, Sql("SELECT count(*) FROM MailMensaje WHERE EmpresaId = 3"));
	}

	static UglyToad.PdfPig.Content.Page Print( long feCabId, short logoPeque, short noimprimoAdenda, string docRelacionado )
	{
		long empresaId = 1;
		DateTime fecha = new(2026, 3, 9);
		string nomPdf = Dir + "r.pdf";
		// The file is deleted so that File.Exists reflects only this run.
		File.Delete(nomPdf);
		new rcomprobantecfeetiquetadoraimpresorafile().execute(ref empresaId, ref fecha, ref feCabId, ref nomPdf, logoPeque, noimprimoAdenda, docRelacionado);
		// The ref parameters must come back unchanged.
		Assert.Equal((1L, new DateTime(2026, 3, 9), Dir + "r.pdf"), (empresaId, fecha, nomPdf));
		// Null stands for "no file written".
		return File.Exists(nomPdf) ? PdfDocument.Open(nomPdf).GetPage(1) : null;
	}

	[Fact]
	public void PrintsTheReceipt()
	{
		string text = Print(7, 0, 0, "e-Ticket A 12").Text;
		// "1520.50" checks that the stored 1520.5 is printed with two decimals.
		foreach ( string s in new[] { "Acme Señalización", "A 1234", "09/03/2026", "1520.50", "Atención: José, Nº 5", "e-Ticket A 12" } )
			Assert.Contains(s, text);
	}

	[Fact]
	public void LeavesOutTheAdendaAndShrinksTheLogo()
	{
		UglyToad.PdfPig.Content.Page page = Print(7, 1, 1, "");
		Assert.DoesNotContain("José", page.Text);
		// A logo flag of 1 gives a 60-point-wide logo against 207 for 0, so the first image must
		// be narrower.
		Assert.True(page.GetImages().Single().BoundingBox.Width < Print(7, 0, 1, "").GetImages().Single().BoundingBox.Width);
	}

	[Fact]
	public void NoReceiptWritesNoFile()
	{
		// There is no FECab row with id 999, so no file may appear.
		Assert.Null(Print(999, 0, 0, ""));
	}
}
