/*
 * Writes one mail and its attachments through three cursors bound in the constructor: a company
 * lookup, a mail insert and an attachment insert. Save runs them in that order and stops at the
 * first failure, which AnyError records as a message in msgs. Success and GetMessages then report
 * the outcome. The properties, including the Adjuntos collection, must be filled before Save. msgs
 * is never cleared, so it covers every Save call on the object.
 */
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
namespace GeneXus.Programs {
	/// <summary>
	/// The MailMensaje business component. Save stores the mail and its attachments in the
	/// context's transaction and leaves the commit to its caller.
	/// </summary>
	public class SdtMailMensaje {
		public SdtMailMensaje( IGxContext context )
		{
			// Only the company lookup gets a result buffer, since the two inserts return no rows.
			// Save only checks the lookup's status and never reads the buffer.
			pr_default = new DataStoreProvider(context, new SdtMailMensaje__default(),
				new Object[][] {
					new Object[] {
					new long[1]
					},
					new Object[] {},
					new Object[] {}
				}
			);
		}

		public void Save( )
		{
			/* Using cursor BC00012 */
			pr_default.execute(0, new Object[] {gxTpr_Empresaid});
			// An EmpresaId with no Empresa row gives status 101, which records "No existe
			// 'Empresa'." and returns before any insert.
			if ( AnyError(0, "No existe 'Empresa'.") )
			{
				return;
			}
			/* Using cursor BC00013 */
			pr_default.execute(1, new Object[] {gxTpr_Empresaid, gxTpr_Mailmensajeid, gxTpr_Mailmensajefrom, gxTpr_Mailmensajeto, gxTpr_Mailmensajefechahoraenvio, gxTpr_Mailmensajefechahorarecepcion, gxTpr_Mailmensajeentradasalida, gxTpr_Mailmensajeprocesado, gxTpr_Mailmensajesubject, gxTpr_Mailmensajebodyhtml, gxTpr_Mailmensajerefinterna, gxTpr_Mailmensajeuniqueid, gxTpr_Mailmensajeerror});
			// A duplicate key on the mail insert gives status 1, and Save stops before inserting
			// any attachments.
			if ( AnyError(1, "Ya existe 'MailMensaje'.") )
			{
				return;
			}
			// Attachments are inserted in collection order, keyed by the mail's EmpresaId and
			// MailMensajeId and each attachment's own id. A duplicate id stops the loop, and the
			// rows already inserted stay in the open transaction.
			foreach ( SdtMailMensaje_Adjuntos AV1Adjunto in gxTpr_Adjuntos )
			{
				/* Using cursor BC00014 */
				pr_default.execute(2, new Object[] {gxTpr_Empresaid, gxTpr_Mailmensajeid, AV1Adjunto.gxTpr_Mailmensajebodyattachmentid, AV1Adjunto.gxTpr_Mailmensajebodyattachmentfile, AV1Adjunto.gxTpr_Mailmensajebodyattachmentfilename, AV1Adjunto.gxTpr_Mailmensajebodyattachmentfiletype});
				if ( AnyError(2, "Ya existe 'MailMensajeAdjuntos'.") )
				{
					return;
				}
			}
		}

		// The cursor's status is 101 when no row was found, and 1 when the key was taken.
		bool AnyError( int cursor ,
					   string message )
		{
			// Any non-zero status is an error: 101 from the lookup or 1 from an insert.
			if ( pr_default.getStatus(cursor) != 0 )
			{
				msgs.addItem(message);
			}
			// Closing clears the status before returning, so the cursor can run again.
			pr_default.close(cursor);
			// Because this checks every message so far, a second Save after a failure stops at the
			// company lookup and inserts nothing.
			return !Success();
		}

		public bool Success( )
		{
			return msgs.Count == 0 ;
		}

		public msglist GetMessages( )
		{
			return msgs ;
		}

		public long gxTpr_Empresaid { get; set; }
		public long gxTpr_Mailmensajeid { get; set; }
		public string gxTpr_Mailmensajefrom { get; set; }
		public string gxTpr_Mailmensajeto { get; set; }
		public DateTime gxTpr_Mailmensajefechahoraenvio { get; set; }
		public DateTime gxTpr_Mailmensajefechahorarecepcion { get; set; }
		public string gxTpr_Mailmensajeentradasalida { get; set; }
		public short gxTpr_Mailmensajeprocesado { get; set; }
		public string gxTpr_Mailmensajesubject { get; set; }
		public string gxTpr_Mailmensajebodyhtml { get; set; }
		public string gxTpr_Mailmensajerefinterna { get; set; }
		public string gxTpr_Mailmensajeuniqueid { get; set; }
		public string gxTpr_Mailmensajeerror { get; set; }
		/// <summary>
		/// The collection is created with the object and cannot be replaced, only filled. Add with
		/// index 0 appends.
		/// </summary>
		public GXBCLevelCollection<SdtMailMensaje_Adjuntos> gxTpr_Adjuntos { get; } = new();
		private msglist msgs = new msglist();
		private IDataStoreProvider pr_default ;
	}

	public class SdtMailMensaje_Adjuntos {
		public SdtMailMensaje_Adjuntos( IGxContext context )
		{
		}

		public short gxTpr_Mailmensajebodyattachmentid { get; set; }
		public string gxTpr_Mailmensajebodyattachmentfile { get; set; }
		public string gxTpr_Mailmensajebodyattachmentfilename { get; set; }
		public string gxTpr_Mailmensajebodyattachmentfiletype { get; set; }
	}

	public class SdtMailMensaje__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			return new Cursor[] {
			 new ForEachCursor(new CursorDef("BC00012", "SELECT [EmpresaId] FROM [Empresa] WITH (FASTFIRSTROW NOLOCK) WHERE [EmpresaId] = @EmpresaId",true, GxErrorMask.GX_NOMASK, false, this,1,0,true )),
			 new UpdateCursor(new CursorDef("BC00013", "INSERT INTO [MailMensaje]([EmpresaId], [MailMensajeId], [MailMensajeFrom], [MailMensajeTo], [MailMensajeFechaHoraEnvio], [MailMensajeFechaHoraRecepcion], [MailMensajeEntradaSalida], [MailMensajeProcesado], [MailMensajeSubject], [MailMensajeBodyHtml], [MailMensajeRefInterna], [MailMensajeUniqueId], [MailMensajeError]) VALUES(@EmpresaId, @MailMensajeId, @MailMensajeFrom, @MailMensajeTo, @MailMensajeFechaHoraEnvio, @MailMensajeFechaHoraRecepcion, @MailMensajeEntradaSalida, @MailMensajeProcesado, @MailMensajeSubject, @MailMensajeBodyHtml, @MailMensajeRefInterna, @MailMensajeUniqueId, @MailMensajeError)", GxErrorMask.GX_NOMASK)),
			 new UpdateCursor(new CursorDef("BC00014", "INSERT INTO [MailMensajeAdjuntos]([EmpresaId], [MailMensajeId], [MailMensajeBodyAttachmentId], [MailMensajeBodyAttachmentFile], [MailMensajeBodyAttachmentFileName], [MailMensajeBodyAttachmentFileType]) VALUES(@EmpresaId, @MailMensajeId, @MailMensajeBodyAttachmentId, @MailMensajeBodyAttachmentFile, @MailMensajeBodyAttachmentFileName, @MailMensajeBodyAttachmentFileType)", GxErrorMask.GX_NOMASK))
			};
		}

		/// <summary>
		/// Only cursor 0 produces a row, and its single column goes into the long buffer.
		/// </summary>
		public override void getResults( int cursor ,
												IFieldGetter rslt ,
												Object[] buf )
		{
			((long[]) buf[0])[0] = rslt.getLong(1);
		}

	}

}
