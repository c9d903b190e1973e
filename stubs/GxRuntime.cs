// Stand-in for the GeneXus runtime, which no registry serves: only the members that the
// procedures call. Its data layer runs their SQL Server SQL on SQLite, in the file that the
// environment variable GX_DB names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Utils;
using Microsoft.Data.Sqlite;

namespace GeneXus.Application
{
	public interface IGxContext
	{
		short Gx_err { get; set; }
		IGxDataStore GetDataStore( string name );
		void SetDefaultTheme( string name );
		void SetSubmitInitialConfig( IGxContext context );
		void CloseConnections( );
		void CommitDataStores( string name );
		string GetPhysicalPath( );
		SqliteCommand Command( string sql );
	}

	/// <summary>One connection, in one transaction, per context.</summary>
	public class GxContext : IGxContext, IGxDataStore
	{
		SqliteConnection con;
		SqliteTransaction tx;
		public short Gx_err { get; set; }
		public IGxDataStore GetDataStore( string name ) => this;
		// No themes or submit settings here: the database comes from the environment.
		public void SetDefaultTheme( string name ) { }
		public void SetSubmitInitialConfig( IGxContext context ) { }
		public string GetPhysicalPath( ) => AppContext.BaseDirectory;
		public void CommitDataStores( string name ) { tx?.Commit(); tx = null; }
		public void CloseConnections( ) { tx?.Dispose(); con?.Dispose(); tx = null; con = null; }

		public SqliteCommand Command( string sql )
		{
			if ( con == null )
			{
				con = new SqliteConnection("Data Source=" + Environment.GetEnvironmentVariable("GX_DB") + ";Mode=ReadWrite;Foreign Keys=True");
				con.Open();
			}
			tx ??= con.BeginTransaction();
			return new SqliteCommand(sql, con, tx);
		}
	}
}

namespace GeneXus.Procedure
{
	public abstract class GXProcedure
	{
		protected IGxContext context;
		protected bool IsMain;
		protected msglist GX_msglist = new msglist();
		public abstract void initialize( );
		// Nothing stays open here once CloseConnections has run.
		protected void exitApplication( ) { }
	}
}

namespace GeneXus.Data
{
	public interface IGxDataStore { }
	public enum GxErrorMask { GX_NOMASK }

	public static class DataStoreUtil
	{
		// The Default store is the context's own connection, opened on first use.
		public static void LoadDataStores( IGxContext context ) { }
	}

	public interface IFieldGetter
	{
		long getLong( int id );
		string getString( int id, int size );
		decimal getDecimal( int id );
	}
}

namespace GeneXus.Data.NTier
{
	public interface ICursor { }
	public class Cursor( CursorDef def ) : ICursor { public CursorDef def = def; }
	public class ForEachCursor( CursorDef def ) : Cursor(def);
	public class UpdateCursor( CursorDef def ) : Cursor(def);
	public record CursorDef( string name, string stmt, params Object[] options );

	public interface IDataStoreHelper { ICursor[] getCursors( ); }
	public abstract class DataStoreHelperBase
	{
		public virtual void getResults( int cursor, IFieldGetter rslt, Object[] buf ) { }
	}

	public interface IDataStoreProvider
	{
		void execute( int cursor, Object[] parms );
		short getStatus( int cursor );
		void close( int cursor );
	}

	/// <summary>
	/// A for-each cursor fetches its first row into the buffers, or sets status 101; an update
	/// cursor whose key is taken sets status 1.
	/// </summary>
	public class DataStoreProvider( IGxContext context, DataStoreHelperBase helper, Object[][] buffers ) : IDataStoreProvider
	{
		ICursor[] cursors = ((IDataStoreHelper)helper).getCursors();
		Dictionary<int, short> status = new();

		public void execute( int cursor, Object[] parms )
		{
			Cursor c = (Cursor)cursors[cursor];
			using SqliteCommand cmd = context.Command(Regex.Replace(c.def.stmt, @"\s*(WITH \(FASTFIRSTROW NOLOCK\)|OPTION \(FAST 1\))", ""));
			foreach ( Match m in Regex.Matches(cmd.CommandText, @"@\w+") )
				if ( !cmd.Parameters.Contains(m.Value) )
					cmd.Parameters.AddWithValue(m.Value, parms[cmd.Parameters.Count] ?? DBNull.Value);
			status[cursor] = 0;
			try
			{
				using SqliteDataReader r = cmd.ExecuteReader();
				if ( c is ForEachCursor )
				{
					if ( r.Read() )
						helper.getResults(cursor, new FieldGetter(r), buffers[cursor]);
					else
						status[cursor] = 101;
				}
			}
			catch ( SqliteException e ) when ( e.SqliteExtendedErrorCode is 1555 or 2067 )
			{
				status[cursor] = 1;
			}
		}

		public short getStatus( int cursor ) => status[cursor];
		// The reader is closed once execute has fetched the row.
		public void close( int cursor ) => status.Remove(cursor);

		class FieldGetter( SqliteDataReader r ) : IFieldGetter
		{
			T get<T>( int id ) => r.IsDBNull(id - 1) ? default : r.GetFieldValue<T>(id - 1);
			public long getLong( int id ) => get<long>(id);
			public string getString( int id, int size ) => get<string>(id) ?? "";
			public decimal getDecimal( int id ) => get<decimal>(id);
		}
	}
}

namespace GeneXus.Utils
{
	public static class StringUtil
	{
		public static string Trim( string s ) => s.Trim();
		public static string Str( decimal value, int length, int decimals ) => value.ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture).PadLeft(length);
	}

	public static class GXUtil
	{
		public static void SaveToEventLog( string source, Exception e ) => Console.Error.WriteLine(source + ": " + e);
	}

	public class GxFile( string basePath )
	{
		public string Source { get; set; }
		public bool Exists( ) => File.Exists(Path.Combine(basePath, Source));
		public string GetName( ) => Path.GetFileName(Source);
	}

	public class SdtMessages_Message { public string gxTpr_Description { get; set; } }

	public class msglist : List<SdtMessages_Message>
	{
		public void addItem( string text ) => Add(new SdtMessages_Message { gxTpr_Description = text });
		public SdtMessages_Message Item( int i ) => this[i - 1];
	}

	public class GXBCLevelCollection<T> : List<T>
	{
		public void Add( T item, int idx ) => Insert(idx == 0 ? Count : idx - 1, item);
	}
}

namespace GeneXus.Metadata
{
	public static class ClassLoader
	{
		/// <summary>Ref values come back in args.</summary>
		public static void Execute( string assembly, string className, Object[] ctorArgs, string method, Object[] args )
		{
			Type t = Assembly.Load(assembly).GetType(className, true);
			t.GetMethod(method).Invoke(Activator.CreateInstance(t, ctorArgs), args);
		}
	}
}

namespace GeneXus.Cryptography
{
	class Unused { }
}
