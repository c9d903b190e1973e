/*
 * Draws a small one-page PDF receipt for one invoice header, reading the company's trade name and
 * the header's series, number, total and adenda in a single query. The caller's parameters are
 * copied into fields in execute. Then initialize binds the one-element result arrays to cursor
 * P00032, and executePrivate runs the query and draws each line at a fixed position. The ref
 * parameters return unchanged, and the optional related document and adenda lines depend on the
 * last two arguments.
 */
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Printer;
using GeneXus.Procedure;
using GeneXus.Utils;
using System;
using System.IO;
namespace GeneXus.Programs {
	/// <summary>
	/// The receipt for the label printer, one page written to the file NomPdf. No file is written
	/// when the receipt does not exist.
	/// </summary>
	public class arcomprobantecfeetiquetadoraimpresorafile : GXProcedure {
		/// <summary>
		/// IsMain is false, so cleanup leaves the caller's connections open for it to commit or
		/// close.
		/// </summary>
		public arcomprobantecfeetiquetadoraimpresorafile( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( ref long aP0_EmpresaId ,
							 ref DateTime aP1_FEFechaAlta ,
							 ref long aP2_FECabId ,
							 ref string aP3_NomPdf ,
							 short aP4_LogoPeque ,
							 short aP5_NoimprimoAdenda ,
							 string aP6_docRelacionado )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9FEFechaAlta = aP1_FEFechaAlta;
			this.AV10FECabId = aP2_FECabId;
			this.AV11NomPdf = aP3_NomPdf;
			this.AV12LogoPeque = aP4_LogoPeque;
			this.AV13NoimprimoAdenda = aP5_NoimprimoAdenda;
			this.AV14docRelacionado = aP6_docRelacionado;
			// initialize must run first, because it creates pr_default and the buffers that the
			// cursor fills.
			initialize();
			executePrivate();
			// executePrivate never changes these fields, so callers get back exactly the values
			// they passed.
			aP0_EmpresaId=this.AV8EmpresaId;
			aP1_FEFechaAlta=this.AV9FEFechaAlta;
			aP2_FECabId=this.AV10FECabId;
			aP3_NomPdf=this.AV11NomPdf;
		}

		void executePrivate( )
		{
			/* Using cursor P00032 */
			pr_default.execute(0, new Object[] {AV8EmpresaId, AV10FECabId});
			// Status 101 means no header matched EmpresaId and FECabId. Then no printer is
			// created, so NomPdf is neither created nor overwritten.
			if ( pr_default.getStatus(0) != 101 )
			{
				AV15Printer = new GxReportBuilderPdf(AV11NomPdf, 227, 400);
				// LogoPeque 1 gives a box from (10,10) to (70,40), which is 60 by 30 points. Any
				// other value gives (10,10) to (217,90), which is 207 by 80.
				AV15Printer.GxDrawBitMap(Path.Combine(context.GetPhysicalPath(), "logo.png"), 10, 10, ((AV12LogoPeque==1) ? 70 : 217), ((AV12LogoPeque==1) ? 40 : 90));
				AV15Printer.GxDrawText(P00032_A172EmpresaNomComercial[0], 10, 100, 217, 115);
				// Str with length 10 and 0 decimals left-pads the number and Trim removes the
				// padding, so series "A" and number 1234 print "Comprobante A 1234".
				AV15Printer.GxDrawText("Comprobante "+P00032_A30FESerie[0]+" "+StringUtil.Trim( StringUtil.Str( (decimal)(P00032_A31FENro[0]), 10, 0)), 10, 115, 217, 130);
				// The date comes from the parameter, not from the invoice row.
				AV15Printer.GxDrawText("Fecha "+AV9FEFechaAlta.ToString("dd/MM/yyyy"), 10, 130, 217, 145);
				// Two decimals turn a total of 1520.5 into "1520.50" once the padding to 17 is
				// trimmed.
				AV15Printer.GxDrawText("Total "+StringUtil.Trim( StringUtil.Str( P00032_A32FETotal[0], 17, 2)), 10, 145, 217, 160);
				// An empty or null value draws nothing and leaves the band from 160 to 175 blank.
				if ( ! String.IsNullOrEmpty(AV14docRelacionado) )
				{
					AV15Printer.GxDrawText("Documento relacionado: "+AV14docRelacionado, 10, 160, 217, 175);
				}
				// Any value other than 1 prints the adenda, in the tallest box on the page, from
				// 180 down to 390.
				if ( AV13NoimprimoAdenda != 1 )
				{
					AV15Printer.GxDrawText(P00032_A33FEAdenda[0], 10, 180, 217, 390);
				}
				// This finishes the PDF, and it is reached only when a row was found.
				AV15Printer.GxEndDocument();
			}
			// The cursor is closed whether or not a row came back.
			pr_default.close(0);
			cleanup();
		}

		public void cleanup( )
		{
			if ( IsMain )
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		public override void initialize( )
		{
			// The order of these arrays must match the SELECT's columns and the buf indexes in
			// getResults, because each column is copied into index 0 of the array at its position.
			P00032_A172EmpresaNomComercial = new string[] {""} ;
			P00032_A30FESerie = new string[] {""} ;
			P00032_A31FENro = new long[1] ;
			P00032_A32FETotal = new decimal[1] ;
			P00032_A33FEAdenda = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new arcomprobantecfeetiquetadoraimpresorafile__default(),
				new Object[][] {
					new Object[] {
					P00032_A172EmpresaNomComercial, P00032_A30FESerie, P00032_A31FENro, P00032_A32FETotal, P00032_A33FEAdenda
					}
				}
			);
		}

		private short AV12LogoPeque ;
		private short AV13NoimprimoAdenda ;
		private long AV8EmpresaId ;
		private long AV10FECabId ;
		private string AV11NomPdf ;
		private DateTime AV9FEFechaAlta ;
		private string AV14docRelacionado ;
		private IDataStoreProvider pr_default ;
		private string[] P00032_A172EmpresaNomComercial ;
		private string[] P00032_A30FESerie ;
		private long[] P00032_A31FENro ;
		private decimal[] P00032_A32FETotal ;
		private string[] P00032_A33FEAdenda ;
		private GxReportBuilderPdf AV15Printer ;
	}

	/// <summary>
	/// Holds the SQL for cursor P00032 and copies its fetched row into the report's buffers.
	/// </summary>
	public class arcomprobantecfeetiquetadoraimpresorafile__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			// Because of the INNER JOIN, a header whose EmpresaId has no PersonaJuridica row is
			// treated as not found, and no file is written.
			return new Cursor[] {
			 new ForEachCursor(new CursorDef("P00032", "SELECT T2.[EmpresaNomComercial], T1.[FESerie], T1.[FENro], T1.[FETotal], T1.[FEAdenda] FROM ([FECab] T1 WITH (FASTFIRSTROW NOLOCK) INNER JOIN [PersonaJuridica] T2 WITH (FASTFIRSTROW NOLOCK) ON T2.[PersonaId] = T1.[EmpresaId]) WHERE T1.[EmpresaId] = @AV8EmpresaId and T1.[FECabId] = @AV10FECabId ORDER BY T1.[EmpresaId], T1.[FECabId]  OPTION (FAST 1)",true, GxErrorMask.GX_NOMASK, false, this,1,0,true ))
			};
		}

		/// <summary>
		/// Column numbers start at 1, while buf indexes start at 0 and follow the arrays passed in
		/// initialize.
		/// </summary>
		public override void getResults( int cursor ,
												IFieldGetter rslt ,
												Object[] buf )
		{
			((string[]) buf[0])[0] = rslt.getString(1, 100);
			((string[]) buf[1])[0] = rslt.getString(2, 2);
			((long[]) buf[2])[0] = rslt.getLong(3);
			((decimal[]) buf[3])[0] = rslt.getDecimal(4);
			((string[]) buf[4])[0] = rslt.getString(5, 1000);
		}

	}

}
