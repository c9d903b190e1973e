/*
 * Gives the next mail id for one company by reading the highest MailMensajeId stored for it and
 * adding 1. execute stores the company, initialize binds a one-element buffer to cursor P00012,
 * and executePrivate runs the query and derives the id from that buffer. Nothing is written, so
 * the id is only reserved once a mail row with it is inserted.
 */
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using System;
namespace GeneXus.Programs {
	/// <summary>
	/// The company's next mail id: its highest + 1, or 1 when it has none.
	/// </summary>
	public class prcgetnextmailmensajeid : GXProcedure {
		public prcgetnextmailmensajeid( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_EmpresaId ,
							 out long aP1_MailMensajeId )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			// initialize rebuilds the buffer and provider on every call, so one instance can serve
			// several companies.
			initialize();
			executePrivate();
			aP1_MailMensajeId=this.AV9MailMensajeId;
		}

		void executePrivate( )
		{
			/* Using cursor P00012 */
			pr_default.execute(0, new Object[] {AV8EmpresaId});
			// COALESCE turns "no mail" into 0, so the first id is 1, and a company holding ids 1
			// and 2 gets 3. No status check is needed, because an aggregate query always returns
			// exactly one row.
			AV9MailMensajeId = P00012_A2MailMensajeId[0] + 1;
			pr_default.close(0);
		}

		public override void initialize( )
		{
			P00012_A2MailMensajeId = new long[1] ;
			pr_default = new DataStoreProvider(context, new prcgetnextmailmensajeid__default(),
				new Object[][] {
					new Object[] {
					P00012_A2MailMensajeId
					}
				}
			);
		}

		private long AV8EmpresaId ;
		private long AV9MailMensajeId ;
		private IDataStoreProvider pr_default ;
		private long[] P00012_A2MailMensajeId ;
	}

	public class prcgetnextmailmensajeid__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			return new Cursor[] {
			 new ForEachCursor(new CursorDef("P00012", "SELECT COALESCE(MAX([MailMensajeId]), 0) FROM [MailMensaje] WHERE [EmpresaId] = @AV8EmpresaId",true, GxErrorMask.GX_NOMASK, false, this,1,0,true ))
			};
		}

		public override void getResults( int cursor ,
												IFieldGetter rslt ,
												Object[] buf )
		{
			((long[]) buf[0])[0] = rslt.getLong(1);
		}

	}

}
