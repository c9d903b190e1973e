/*
 * Creates one outgoing mail record that carries the PDFs of an electronic invoice, for a given
 * company, invoice header id and recipient. executePrivate first runs S1160, which reads the
 * company's mail address through cursor P006N2; that cursor is defined in
 * grabarmailrensavikfactura__default and filled through the one-element buffers set up in
 * initialize. It then takes the next message id, fills a SdtMailMensaje, attaches whichever of the
 * two report PDFs exist on disk, and saves it. A successful save commits the data stores. A failed
 * save returns the first validation message through errorMsg and sets error to true.
 */
using GeneXus.Application;
using GeneXus.Cryptography;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
using System;
using System.Threading;
namespace GeneXus.Programs {
	public class grabarmailrensavikfactura : GXProcedure {
		/// <summary>
		/// Standalone constructor: builds its own context and loads the data stores, so IsMain is
		/// true and cleanup closes the connections afterwards.
		/// </summary>
		public grabarmailrensavikfactura()
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			dsDefault = context.GetDataStore("Default");
			IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		/// <summary>
		/// Nested-call constructor: reuses the caller's context and its data store; IsMain false
		/// keeps cleanup from closing the caller's connections.
		/// </summary>
		public grabarmailrensavikfactura( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void release( )
		{
		}

		/// <summary>
		/// Outputs are reset before initialize, so error stays false and errorMsg empty unless the
		/// save fails.
		/// </summary>
		public void execute( long aP0_EmpresaID ,
							 long aP1_FECabID ,
							 string aP2_Destinatario ,
							 out string aP3_errorMsg ,
							 out bool aP4_error )
		{
			this.AV8EmpresaID = aP0_EmpresaID;
			this.AV41FECabID = aP1_FECabID;
			this.AV9Destinatario = aP2_Destinatario;
			this.AV26errorMsg = "" ;
			this.AV25error = false ;
			initialize();
			executePrivate();
			aP3_errorMsg=this.AV26errorMsg;
			aP4_error=this.AV25error;
		}

		/// <summary>
		/// Same work as execute, but the error flag is the return value and errorMsg is still an
		/// out parameter.
		/// </summary>
		public bool executeUdp( long aP0_EmpresaID ,
								long aP1_FECabID ,
								string aP2_Destinatario ,
								out string aP3_errorMsg )
		{
			this.AV8EmpresaID = aP0_EmpresaID;
			this.AV41FECabID = aP1_FECabID;
			this.AV9Destinatario = aP2_Destinatario;
			this.AV26errorMsg = "" ;
			this.AV25error = false ;
			initialize();
			executePrivate();
			aP3_errorMsg=this.AV26errorMsg;
			aP4_error=this.AV25error;
			return AV25error ;
		}

		/// <summary>
		/// Runs the work on a thread pool thread with a fresh instance whose context takes the
		/// caller's submit configuration. The out values are copied from this instance's fields
		/// before the worker has run, so they do not carry the worker's result.
		/// </summary>
		public void executeSubmit( long aP0_EmpresaID ,
								   long aP1_FECabID ,
								   string aP2_Destinatario ,
								   out string aP3_errorMsg ,
								   out bool aP4_error )
		{
			grabarmailrensavikfactura objgrabarmailrensavikfactura;
			objgrabarmailrensavikfactura = new grabarmailrensavikfactura();
			objgrabarmailrensavikfactura.AV8EmpresaID = aP0_EmpresaID;
			objgrabarmailrensavikfactura.AV41FECabID = aP1_FECabID;
			objgrabarmailrensavikfactura.AV9Destinatario = aP2_Destinatario;
			objgrabarmailrensavikfactura.AV26errorMsg = "" ;
			objgrabarmailrensavikfactura.AV25error = false ;
			objgrabarmailrensavikfactura.context.SetSubmitInitialConfig(context);
			objgrabarmailrensavikfactura.initialize();
			ThreadPool.QueueUserWorkItem( new WaitCallback(executePrivateCatch), objgrabarmailrensavikfactura);
			aP3_errorMsg=this.AV26errorMsg;
			aP4_error=this.AV25error;
		}

		/// <summary>
		/// Thread pool callback: logs any exception to the event log under "Design", then rethrows
		/// it on the pool thread.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((grabarmailrensavikfactura)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				throw e;
			}
		}

		void executePrivate( )
		{
			// If the company id matches no row, AV36EmpresaCorreo stays empty and the message is
			// built with an empty sender.
			S1160 ();
			if ( returnInSub )
			{
				cleanup();
				return;
			}
			AV32MailMensaje.gxTpr_Empresaid = AV8EmpresaID;
			GXt_int1 = 0;
			// The next message id is allocated for this company by prcgetnextmailmensajeid and
			// handed back through the GXt_int1 temporary.
			new prcgetnextmailmensajeid(context ).execute(  AV8EmpresaID, out  GXt_int1) ;
			AV32MailMensaje.gxTpr_Mailmensajeid = GXt_int1;
			AV32MailMensaje.gxTpr_Mailmensajefrom = AV36EmpresaCorreo;
			AV32MailMensaje.gxTpr_Mailmensajeto = AV9Destinatario;
			AV32MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
			AV32MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
			AV32MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
			AV32MailMensaje.gxTpr_Mailmensajeprocesado = 0;
			AV32MailMensaje.gxTpr_Mailmensajesubject = "Se adjunta comprobante electrónico en formato PDF";
			AV32MailMensaje.gxTpr_Mailmensajebodyhtml = "Se adjunta comprobante electrónico en formato PDF";
			AV32MailMensaje.gxTpr_Mailmensajerefinterna = "PDF";
			AV32MailMensaje.gxTpr_Mailmensajeuniqueid = "";
			AV32MailMensaje.gxTpr_Mailmensajeerror = "";
			GXt_char1 = AV42DirectorioReportes;
			// The directory value is concatenated directly with the file names, so it has to end
			// with a path separator. For example, "C:\Rep\" with FECabID 57 gives
			// "C:\Rep\CFEID57.PDF" and "C:\Rep\ListaSeries57.PDF". Str pads the id to 15
			// characters, and Trim removes the padding.
			new prcgetparm(context ).execute(  "DirectorioReportes", out  GXt_char1) ;
			AV42DirectorioReportes = GXt_char1;
			AV44fileName = AV42DirectorioReportes+"CFEID"+StringUtil.Trim( StringUtil.Str( (decimal)(AV41FECabID), 15, 0))+".PDF";
			AV43fileName2 = AV42DirectorioReportes+"ListaSeries"+StringUtil.Trim( StringUtil.Str( (decimal)(AV41FECabID), 15, 0))+".PDF";
			// AV45file is reused for both checks, and a missing file is skipped without any error,
			// so the message can be saved with zero, one or two attachments.
			AV45file.Source = AV44fileName;
			if ( AV45file.Exists() )
			{
				AV33MailMensajeAdjunto = new SdtMailMensaje_Adjuntos(context);
				// Attachment ids are fixed: the invoice PDF is always 1 and the series list is
				// always 2, even when only one of them exists.
				AV33MailMensajeAdjunto.gxTpr_Mailmensajebodyattachmentid = 1;
				AV33MailMensajeAdjunto.gxTpr_Mailmensajebodyattachmentfile = AV44fileName;
				AV33MailMensajeAdjunto.gxTpr_Mailmensajebodyattachmentfilename = AV45file.GetName();
				AV33MailMensajeAdjunto.gxTpr_Mailmensajebodyattachmentfiletype = ".pdf";
				AV32MailMensaje.gxTpr_Adjuntos.Add(AV33MailMensajeAdjunto, 0);
			}
			AV45file.Source = AV43fileName2;
			if ( AV45file.Exists() )
			{
				AV33MailMensajeAdjunto = new SdtMailMensaje_Adjuntos(context);
				AV33MailMensajeAdjunto.gxTpr_Mailmensajebodyattachmentid = 2;
				AV33MailMensajeAdjunto.gxTpr_Mailmensajebodyattachmentfile = AV43fileName2;
				AV33MailMensajeAdjunto.gxTpr_Mailmensajebodyattachmentfilename = AV45file.GetName();
				AV33MailMensajeAdjunto.gxTpr_Mailmensajebodyattachmentfiletype = ".pdf";
				AV32MailMensaje.gxTpr_Adjuntos.Add(AV33MailMensajeAdjunto, 0);
			}
			new prcdebugfile(context ).execute(  AV48Pgmname, "haciendo el save") ;
			// Save validates and writes the record; nothing is committed until CommitDataStores
			// runs in the success branch.
			AV32MailMensaje.Save();
			if ( AV32MailMensaje.Success() )
			{
				new prcdebugfile(context ).execute(  AV48Pgmname, "save ok") ;
				AV25error = false ;
				AV26errorMsg = "" ;
				context.CommitDataStores("GrabarMailRensavikFactura");
			}
			else
			{
				AV25error = true ;
				// GeneXus collections are 1-based, so Item(1) is the first message; this expects
				// at least one message whenever Success is false.
				AV26errorMsg = ((SdtMessages_Message)AV32MailMensaje.GetMessages().Item(1)).gxTpr_Description;
				new prcdebugfile(context ).execute(  AV48Pgmname, "dio error") ;
				GX_msglist.addItem(AV26errorMsg);
			}
			cleanup();
		}

		/// <summary>
		/// For First loop: runs cursor 0 with the company id, where status 101 means no row. It
		/// copies only the first row and then breaks, and it closes the cursor whether or not a row
		/// was found.
		/// </summary>
		protected void S1160( )
		{
			/* Using cursor P006N2 */
			pr_default.execute(0, new Object[] {AV8EmpresaID});
			while ( (pr_default.getStatus(0) != 101) )
			{
				A1EmpresaId = P006N2_A1EmpresaId[0];
				A172EmpresaNomComercial = P006N2_A172EmpresaNomComercial[0];
				A174EmpresaCorreo = P006N2_A174EmpresaCorreo[0];
				AV16EmpresaNomComercial = A172EmpresaNomComercial;
				AV36EmpresaCorreo = A174EmpresaCorreo;
				/* Exiting from a For First loop. */
				if (true) break;
			}
			pr_default.close(0);
		}

		/// <summary>
		/// Closes connections only for a standalone instance, then calls exitApplication; both
		/// paths out of executePrivate end here.
		/// </summary>
		public void cleanup( )
		{
			CloseOpenCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Allocates the single-element arrays that the provider fills and binds them to cursor 0
		/// in the order id, name, mail. That order must match the buf indexes used in getResults.
		/// </summary>
		public override void initialize( )
		{
			AV32MailMensaje = new SdtMailMensaje(context);
			AV36EmpresaCorreo = "";
			AV42DirectorioReportes = "";
			GXt_char1 = "";
			AV44fileName = "";
			AV43fileName2 = "";
			AV45file = new GxFile(context.GetPhysicalPath());
			AV33MailMensajeAdjunto = new SdtMailMensaje_Adjuntos(context);
			AV48Pgmname = "";
			scmdbuf = "";
			P006N2_A1EmpresaId = new long[1] ;
			P006N2_A172EmpresaNomComercial = new string[] {""} ;
			P006N2_A174EmpresaCorreo = new string[] {""} ;
			A172EmpresaNomComercial = "";
			A174EmpresaCorreo = "";
			AV16EmpresaNomComercial = "";
			pr_default = new DataStoreProvider(context, new grabarmailrensavikfactura__default(),
				new Object[][] {
					new Object[] {
					P006N2_A1EmpresaId, P006N2_A172EmpresaNomComercial, P006N2_A174EmpresaCorreo
					}
				}
			);
			/* GeneXus formulas. */
			AV48Pgmname = "GrabarMailRensavikFactura";
			// Clears the context error code before every run.
			context.Gx_err = 0;
		}

		private long AV8EmpresaID ;
		private long AV41FECabID ;
		private long GXt_int1 ;
		private long A1EmpresaId ;
		private string GXt_char1 ;
		private string AV48Pgmname ;
		private string scmdbuf ;
		private bool AV25error ;
		private bool returnInSub ;
		private string AV9Destinatario ;
		private string AV36EmpresaCorreo ;
		private string AV42DirectorioReportes ;
		private string AV44fileName ;
		private string AV43fileName2 ;
		private string AV26errorMsg = "" ;
		private string A172EmpresaNomComercial ;
		private string A174EmpresaCorreo ;
		private string AV16EmpresaNomComercial ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
		/// <summary>
		/// Row buffers: getResults writes index 0 of each array, and S1160 reads it back.
		/// </summary>
		private long[] P006N2_A1EmpresaId ;
		private string[] P006N2_A172EmpresaNomComercial ;
		private string[] P006N2_A174EmpresaCorreo ;
		private string aP3_errorMsg ;
		private bool aP4_error ;
		private GxFile AV45file ;
		private SdtMailMensaje AV32MailMensaje ;
		private SdtMailMensaje_Adjuntos AV33MailMensajeAdjunto ;
	}

	/// <summary>
	/// Holds the SQL for cursor P006N2 and maps its result columns into the buffers of the
	/// procedure above.
	/// </summary>
	public class grabarmailrensavikfactura__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
			 new ForEachCursor(def[0])
			};
		}

		/// <summary>
		/// Static, so the cursor definition is built once by the first cursorDefinitions call and
		/// then shared by every instance.
		/// </summary>
		private static CursorDef[] def;
		private void cursorDefinitions( )
		{
			if ( def == null )
			{
				 // The inner join on PersonaId = EmpresaId drops a company that has no
				 // PersonaJuridica row. NOLOCK lets the query read uncommitted rows.
				 def = new CursorDef[] {
					 new CursorDef("P006N2", "SELECT T1.[EmpresaId] AS EmpresaId, T2.[EmpresaNomComercial] AS EmpresaNomComercial, T1.[EmpresaCorreo] FROM ([Empresa] T1 WITH (FASTFIRSTROW NOLOCK) INNER JOIN [PersonaJuridica] T2 WITH (FASTFIRSTROW NOLOCK) ON T2.[PersonaId] = T1.[EmpresaId]) WHERE T1.[EmpresaId] = @AV8EmpresaID ORDER BY T1.[EmpresaId]  OPTION (FAST 1)",true, GxErrorMask.GX_NOMASK, false, this,1,0,false )
				 };
			}
		}

		/// <summary>
		/// Column indexes are 1-based, and both strings are read with a maximum length of 100.
		/// </summary>
		public override void getResults( int cursor ,
												IFieldGetter rslt ,
												Object[] buf )
		{
			switch ( cursor )
			{
				case 0 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((string[]) buf[1])[0] = rslt.getString(2, 100);
					((string[]) buf[2])[0] = rslt.getString(3, 100);
					return;
			}
		}

	}

}
