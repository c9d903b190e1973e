using GeneXus.Application;
using GeneXus.Procedure;
using System;
using System.IO;
namespace GeneXus.Programs {
	/// <summary>
	/// Appends one dated line, with the program's name and the text, to debug.log in the
	/// application's folder.
	/// </summary>
	public class prcdebugfile : GXProcedure {
		public prcdebugfile( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_Pgmname ,
							 string aP1_Texto )
		{
			File.AppendAllText(Path.Combine(context.GetPhysicalPath(), "debug.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + aP0_Pgmname + " " + aP1_Texto + Environment.NewLine);
		}

		public override void initialize( )
		{
		}
	}

}
