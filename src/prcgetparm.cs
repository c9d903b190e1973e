/*
 * Reads one named value from the Parametros table, giving "" when the name is absent. execute
 * stores the name, and initialize resets the result and binds a one-element buffer to cursor
 * P00022. executePrivate then copies the fetched value only when a row was found. The caller
 * passes the name and receives the value through the out parameter.
 */
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using System;
namespace GeneXus.Programs {
	/// <summary>
	/// A named parameter's value, or "" when there is none.
	/// </summary>
	public class prcgetparm : GXProcedure {
		public prcgetparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_ParametroNombre ,
							 out string aP1_ParametroValor )
		{
			this.AV8ParametroNombre = aP0_ParametroNombre;
			initialize();
			executePrivate();
			aP1_ParametroValor=this.AV9ParametroValor;
		}

		void executePrivate( )
		{
			/* Using cursor P00022 */
			pr_default.execute(0, new Object[] {AV8ParametroNombre});
			// Status 101 means no row has that name, and the result keeps the "" set in
			// initialize.
			if ( pr_default.getStatus(0) != 101 )
			{
				AV9ParametroValor = P00022_A4ParametroValor[0];
			}
			pr_default.close(0);
		}

		public override void initialize( )
		{
			// The result is reset on every call, so an unknown name never returns the value from a
			// previous call on the same instance.
			AV9ParametroValor = "";
			P00022_A4ParametroValor = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new prcgetparm__default(),
				new Object[][] {
					new Object[] {
					P00022_A4ParametroValor
					}
				}
			);
		}

		private string AV8ParametroNombre ;
		private string AV9ParametroValor ;
		private IDataStoreProvider pr_default ;
		private string[] P00022_A4ParametroValor ;
	}

	public class prcgetparm__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			// The name is matched exactly in SQL and the value is read as column 1, the only
			// selected column.
			return new Cursor[] {
			 new ForEachCursor(new CursorDef("P00022", "SELECT [ParametroValor] FROM [Parametros] WITH (FASTFIRSTROW NOLOCK) WHERE [ParametroNombre] = @AV8ParametroNombre",true, GxErrorMask.GX_NOMASK, false, this,1,0,true ))
			};
		}

		public override void getResults( int cursor ,
												IFieldGetter rslt ,
												Object[] buf )
		{
			((string[]) buf[0])[0] = rslt.getString(1, 256);
		}

	}

}
