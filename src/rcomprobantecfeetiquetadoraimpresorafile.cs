/*
 * Runs the report procedure arcomprobantecfeetiquetadoraimpresorafile, located by name at runtime
 * through ClassLoader. It passes a company id, a date, an invoice header id, a PDF name and three
 * print options. The first four are ref parameters and are read back from the argument array after
 * the call; the last three go in only. The wrapper opens no cursors of its own, and only the
 * standalone constructor's instance closes connections in cleanup.
 */
using System;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Metadata;
using GeneXus.Programs;
using GeneXus.Procedure;
using GeneXus.Utils;
namespace GeneXus.Programs
{
	public class rcomprobantecfeetiquetadoraimpresorafile : GXProcedure
	{
		/// <summary>
		/// Standalone constructor: owns a new context, so cleanup closes its connections.
		/// </summary>
		public rcomprobantecfeetiquetadoraimpresorafile( )
		{
			context = new GxContext( ) ;
			DataStoreUtil.LoadDataStores( context);
			dsDefault = context.GetDataStore("Default");
			IsMain = true ;
		}

		/// <summary>
		/// Shares the caller's context; IsMain false leaves the caller's connections open.
		/// </summary>
		public rcomprobantecfeetiquetadoraimpresorafile( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void release( )
		{
		}

		/// <summary>
		/// After the report runs, the four ref parameters receive whatever the report wrote into
		/// positions 0 to 3 of args.
		/// </summary>
		public void execute( ref long aP0_EmpresaId ,
							 ref DateTime aP1_FEFechaAlta ,
							 ref long aP2_FECabId ,
							 ref string aP3_NomPdf ,
							 short aP4_LogoPeque ,
							 short aP5_NoimprimoAdenda ,
							 string aP6_docRelacionado )
		{
			this.AV2EmpresaId = aP0_EmpresaId;
			this.AV3FEFechaAlta = aP1_FEFechaAlta;
			this.AV4FECabId = aP2_FECabId;
			this.AV5NomPdf = aP3_NomPdf;
			this.AV6LogoPeque = aP4_LogoPeque;
			this.AV7NoimprimoAdenda = aP5_NoimprimoAdenda;
			this.AV8docRelacionado = aP6_docRelacionado;
			initialize();
			executePrivate();
			aP0_EmpresaId=this.AV2EmpresaId;
			aP1_FEFechaAlta=this.AV3FEFechaAlta;
			aP2_FECabId=this.AV4FECabId;
			aP3_NomPdf=this.AV5NomPdf;
		}

		/// <summary>
		/// The ref values are copied back from this instance right after queuing, so they still
		/// hold the values passed in, not the worker's results.
		/// </summary>
		public void executeSubmit( ref long aP0_EmpresaId ,
								   ref DateTime aP1_FEFechaAlta ,
								   ref long aP2_FECabId ,
								   ref string aP3_NomPdf ,
								   short aP4_LogoPeque ,
								   short aP5_NoimprimoAdenda ,
								   string aP6_docRelacionado )
		{
			rcomprobantecfeetiquetadoraimpresorafile objrcomprobantecfeetiquetadoraimpresorafile;
			objrcomprobantecfeetiquetadoraimpresorafile = new rcomprobantecfeetiquetadoraimpresorafile();
			objrcomprobantecfeetiquetadoraimpresorafile.AV2EmpresaId = aP0_EmpresaId;
			objrcomprobantecfeetiquetadoraimpresorafile.AV3FEFechaAlta = aP1_FEFechaAlta;
			objrcomprobantecfeetiquetadoraimpresorafile.AV4FECabId = aP2_FECabId;
			objrcomprobantecfeetiquetadoraimpresorafile.AV5NomPdf = aP3_NomPdf;
			objrcomprobantecfeetiquetadoraimpresorafile.AV6LogoPeque = aP4_LogoPeque;
			objrcomprobantecfeetiquetadoraimpresorafile.AV7NoimprimoAdenda = aP5_NoimprimoAdenda;
			objrcomprobantecfeetiquetadoraimpresorafile.AV8docRelacionado = aP6_docRelacionado;
			objrcomprobantecfeetiquetadoraimpresorafile.context.SetSubmitInitialConfig(context);
			objrcomprobantecfeetiquetadoraimpresorafile.initialize();
			ThreadPool.QueueUserWorkItem( new WaitCallback(executePrivateCatch), objrcomprobantecfeetiquetadoraimpresorafile);
			aP0_EmpresaId=this.AV2EmpresaId;
			aP1_FEFechaAlta=this.AV3FEFechaAlta;
			aP2_FECabId=this.AV4FECabId;
			aP3_NomPdf=this.AV5NomPdf;
		}

		/// <summary>
		/// Logs any exception under "Design" and rethrows it on the pool thread.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((rcomprobantecfeetiquetadoraimpresorafile)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				throw e;
			}
		}

		void executePrivate( )
		{
			// Positions matter: the callee receives this array, and only indexes 0 to 3 are copied
			// back below.
			args = new Object[] {AV2EmpresaId, AV3FEFechaAlta, AV4FECabId, AV5NomPdf, AV6LogoPeque, AV7NoimprimoAdenda, AV8docRelacionado} ;
			// The class and method are resolved by name at runtime, so a renamed report fails only
			// when this line runs.
			ClassLoader.Execute("arcomprobantecfeetiquetadoraimpresorafile", "GeneXus.Programs.arcomprobantecfeetiquetadoraimpresorafile", new Object[] {context}, "execute", args);
			// The length check guards the copy-back; the casts throw if the callee stored values
			// of other types.
			if ( ( args != null ) && ( args.Length == 7 ) )
			{
				AV2EmpresaId = (long)(args[0]) ;
				AV3FEFechaAlta = (DateTime)(args[1]) ;
				AV4FECabId = (long)(args[2]) ;
				AV5NomPdf = (string)(args[3]) ;
			}
			cleanup();
		}

		/// <summary>
		/// Closes connections only when this instance created its own context.
		/// </summary>
		public void cleanup( )
		{
			CloseOpenCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Only resets the context error code, since this wrapper has no buffers or cursors to set
		/// up.
		/// </summary>
		public override void initialize( )
		{
			context.Gx_err = 0;
		}

		private short AV6LogoPeque ;
		private short AV7NoimprimoAdenda ;
		private long AV2EmpresaId ;
		private long AV4FECabId ;
		private string AV5NomPdf ;
		private DateTime AV3FEFechaAlta ;
		private string AV8docRelacionado ;
		private IGxDataStore dsDefault ;
		private long aP0_EmpresaId ;
		private DateTime aP1_FEFechaAlta ;
		private long aP2_FECabId ;
		private string aP3_NomPdf ;
		private Object[] args ;
	}

}
