/*
 * Adapts an AwnSameRefCollection to a WinForms DataGridView. Refresh moves the call onto the
 * grid's UI thread. BuildDataSource then locks the collection's SyncRoot, has the derived class
 * fill m_ArrayList through BuildArray, and binds that array as the grid's data source. Grid setup
 * is left to InitDataGridView, which runs when Display is assigned outside a BeginInit/EndInit
 * pair, or else at EndInit. Three icon tables of 16, 24 and 32 pixel bitmaps start blank and are
 * chosen by row height through GetBitmapsFromHeight.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using CyneRa.AwnCollection;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{

  /// <summary>
  /// Implements common functions for an send and recieve list
  /// </summary>
  public abstract class AwnDisplayAdapterBase2 : Component, ISupportInitialize, Interface.IAdapterBase, Interface.IGridAdapter
  {    
    /// <summary>
    /// Icon tables of 12 slots each, created blank by the constructor and filled slot by slot by
    /// LoadBitmapSet; the field is readonly but the array contents are not.
    /// </summary>
    private readonly Bitmap[] m_SmallBitmaps;
    private readonly Bitmap[] m_MediumBitmaps;
    private readonly Bitmap[] m_LargeBitmaps;
    /// <summary>
    /// Replaced by a new ArrayList on each non-empty rebuild, filled by BuildArray and bound as
    /// DataSource, so the grid shows this array rather than m_List itself.
    /// </summary>
    protected ArrayList m_ArrayList;
    protected DataGridView m_DataGridView;
    /// <summary>
    /// Must be non-empty for BuildDataSource to bind any rows; a null or empty value clears the
    /// grid instead.
    /// </summary>
    protected string m_DLoc;
    /// <summary>
    /// True between BeginInit and EndInit; while set, the Display setter defers InitDataGridView
    /// and the Resize subscription to EndInit.
    /// </summary>
    private bool m_IsInitializing;
    protected AwnSameRefCollection m_List;
    /// <summary>
    /// Row selected after each rebuild; a negative value, or one at or past the row count, selects
    /// nothing.
    /// </summary>
    private int m_Index;

    /// <summary>
    /// Derived classes fill m_ArrayList here. It is called with the list's lock held and the array
    /// freshly emptied.
    /// </summary>
    /// <summary>
    /// Creates the icon tables, one slot per ImageConstants index, with blank placeholders:
    /// LoadBitmaps finds the icons only through hidden resource names.
    /// </summary>
    [MethodImpl( MethodImplOptions.NoInlining )]
    protected AwnDisplayAdapterBase2()
    {
      m_SmallBitmaps = BlankBitmaps( 16 );
      m_MediumBitmaps = BlankBitmaps( 24 );
      m_LargeBitmaps = BlankBitmaps( 32 );
    }

    /// <summary>
    /// Returns 12 new size-by-size bitmaps, e.g. size 24 gives twelve blank 24×24 images, so every
    /// slot is non-null before any resource is loaded.
    /// </summary>
    private static Bitmap[] BlankBitmaps( int size )
    {
      Bitmap[] bitmaps = new Bitmap[ 12 ];
      for( int i = 0; i < bitmaps.Length; i++ )
        bitmaps[ i ] = new Bitmap( size, size );
      return bitmaps;
    }

    protected abstract void BuildArray();
    /// <summary>
    /// Called from the Display setter, from EndInit, and from the ColumnWidths getter when the grid
    /// has no columns, so it can run more than once on the same grid.
    /// </summary>
    protected abstract void InitDataGridView();
    /// <summary>
    /// References the datagrid
    /// </summary>
    [Description("a reference to a data grid")]
    [Category("Behavior")]
    public DataGridView Display
    {
      [MethodImpl( MethodImplOptions.NoInlining )]
      set
      {
        // Assigning the same grid again does nothing, so its Resize event is not subscribed a
        // second time.
        if( m_DataGridView != value )
        {
          m_DataGridView = value;
          // During initialization only the reference is stored; EndInit completes the setup.
          if( m_DataGridView != null && !m_IsInitializing )
          {
            InitDataGridView();
            m_DataGridView.Resize += OnDataGridViewResize;
          }
        }
      }
      [MethodImpl( MethodImplOptions.NoInlining )]
      get
      {
        return m_DataGridView;
      }
    }

    [Browsable( false )]
    public int Index
    {
      [MethodImpl( MethodImplOptions.NoInlining )]
      get
      {
        return m_Index;
      }
      [MethodImpl( MethodImplOptions.NoInlining )]
      set
      {
        m_Index = value;
      }
    }

    [Browsable( false )]
    public AwnSameRefCollection List
    {
      [MethodImpl( MethodImplOptions.NoInlining )]
      get
      {
        return m_List;
      }
    }

    [Browsable( false )]
    public string OwnDLoc
    {
      [MethodImpl( MethodImplOptions.NoInlining )]
      get
      {
        return m_DLoc;
      }
      [MethodImpl( MethodImplOptions.NoInlining )]
      set
      {
        m_DLoc = value;
      }
    }

    [MethodImpl( MethodImplOptions.NoInlining )]
    public void SetList( AwnSameRefCollection list )
    {
      m_List = list;
    }

    /// <summary>
    /// Gets or sets a reference to the column widths of the datagrid
    /// </summary>
    [Category("Appearance")]
    [Description("the column widths of the DataGrid")]
    public int[] ColumnWidths
    {
      [MethodImpl( MethodImplOptions.NoInlining )]
      get
      {
        if( m_DataGridView != null )
        {
          // With no columns yet, InitDataGridView runs first so the returned array matches the
          // columns it creates.
          if( m_DataGridView.ColumnCount == 0 )
            InitDataGridView();
          int[] t = new int[ m_DataGridView.ColumnCount ];
          for( int i = 0; i < m_DataGridView.Columns.Count; i++ )
          {
            t[ i ] = m_DataGridView.Columns[ i ].Width;
          }
          return t;
        }
        // Without a grid, a one-element array holding 0 is returned.
        return new int[ 1 ];
      }
      [MethodImpl( MethodImplOptions.NoInlining )]
      set
      {
        if( m_DataGridView != null && m_DataGridView.Columns.Count > 0 )
        {
          // Only the overlapping part is copied: three widths on a five-column grid set columns 0
          // to 2 and leave columns 3 and 4 unchanged, and surplus widths are ignored.
          int min = Math.Min( value.Length, m_DataGridView.Columns.Count );
          for( int i = 0; i < min; i++ )
            m_DataGridView.Columns[ i ].Width = value[ i ];
          m_DataGridView.AutoResizeColumns();
        }
      }
    }

    /// <summary>
    /// Refreshes the DataGrid thread safe
    /// </summary>
    [MethodImpl( MethodImplOptions.NoInlining )]
    public void Refresh()
    {
      if( m_DataGridView != null && !m_DataGridView.IsDisposed )
        try
        {
          // Called off the UI thread, Refresh invokes itself on the grid's thread and waits; that
          // second pass finds InvokeRequired false and rebuilds.
          if( m_DataGridView.InvokeRequired )
            m_DataGridView.Invoke( ( MethodInvoker )Refresh );
          else if( m_List != null )
            BuildDataSource();
        }
        catch( Exception err )
        {
          // Any exception from the invoke or the rebuild is written to the trace with a format
          // string from MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(0) instead of reaching the caller.
          Trace.WriteLine( String.Format( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                          .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 0 ),
                                          err ) );
        }
    }

    [MethodImpl( MethodImplOptions.NoInlining )]
    public void BeginInit()
    {
      m_IsInitializing = true;
    }

    [MethodImpl( MethodImplOptions.NoInlining )]
    public void EndInit()
    {
      m_IsInitializing = false;
      if( m_DataGridView != null )
      {
        // Setup that the Display setter skipped during initialization happens here; with no grid
        // assigned, nothing is set up.
        m_DataGridView.Resize += OnDataGridViewResize;
        InitDataGridView();
      }
    }

    [MethodImpl( MethodImplOptions.NoInlining )]
    protected Bitmap[] GetBitmapsFromHeight( int height )
    {
      // Row heights up to 23 use the 16 pixel table, 24 to 31 the 24 pixel table, and anything
      // taller the 32 pixel table; e.g. height 28 returns the medium table.
      if( height <= 23 )
        return m_SmallBitmaps;
      if( height <= 31 )
        return m_MediumBitmaps;
      return m_LargeBitmaps;
    }

    [MethodImpl( MethodImplOptions.NoInlining )]
    private void OnDataGridViewResize( object sender, EventArgs e )
    {
      m_DataGridView.AutoResizeColumns();
    }

    [MethodImpl( MethodImplOptions.NoInlining )]
    private void LoadBitmaps()
    {
      // Each table gets its own name string, fetched by index; LoadBitmapSet joins it to a
      // per-slot prefix and a shared suffix.
      LoadBitmapSet( m_SmallBitmaps,
                     HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 4 ) );
      LoadBitmapSet( m_MediumBitmaps,
                     HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 8 ) );
      LoadBitmapSet( m_LargeBitmaps,
                     HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 12 ) );
    }

    [MethodImpl( MethodImplOptions.NoInlining )]
    private void LoadBitmapSet( Bitmap[] bitmaps, string name )
    {
      // Resources are looked up in the assembly of the runtime type, so a derived class in another
      // assembly reads from that assembly.
      Assembly assembly = GetType().Assembly;
      string suffix = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 20 );
      Stream t;
      // Each lookup builds the resource name as per-slot prefix + name + suffix; a missing
      // resource yields null and leaves that slot's blank placeholder in place.
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 16 ) + name + suffix ) ) != null )
        bitmaps[ 0 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 24 ) + name + suffix ) ) != null )
        bitmaps[ 1 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 28 ) + name + suffix ) ) != null )
        bitmaps[ 2 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 32 ) + name + suffix ) ) != null )
        bitmaps[ 3 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 36 ) + name + suffix ) ) != null )
        bitmaps[ 4 ] = new Bitmap( t );
      // Slots do not follow the prefix indices in order: the string at index 40 fills slot 6 and
      // the one at 48 fills slot 5.
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 40 ) + name + suffix ) ) != null )
        bitmaps[ 6 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 44 ) + name + suffix ) ) != null )
        bitmaps[ 7 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 48 ) + name + suffix ) ) != null )
        bitmaps[ 5 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 52 ) + name + suffix ) ) != null )
        bitmaps[ 8 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 56 ) + name + suffix ) ) != null )
        bitmaps[ 9 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 60 ) + name + suffix ) ) != null )
        bitmaps[ 10 ] = new Bitmap( t );
      if( ( t = assembly.GetManifestResourceStream( HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE
                                                    .MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL( 64 ) + name + suffix ) ) != null )
        bitmaps[ 11 ] = new Bitmap( t );
    }

    [MethodImpl( MethodImplOptions.NoInlining )]
    private void BuildDataSource()
    {
      // The list is cast to AwnBaseCollection to reach its SyncRoot, so other code locking the
      // same object cannot change the list while BuildArray reads it.
      object t = ( ( AwnBaseCollection )m_List ).SyncRoot;
      bool f = false;
      try
      {
        // The ref flag turns true only once the lock is taken, so the finally block releases the
        // lock only if it was acquired.
        Monitor.Enter( t, ref f );
        // When the list is empty or OwnDLoc is null or empty, the grid is unbound instead of
        // rebuilt.
        if( this.m_List.Count > 0 && !string.IsNullOrEmpty( m_DLoc ) )
        {
          // A fresh ArrayList is created before BuildArray so the derived class always starts from
          // an empty array; assigning it to DataSource rebinds the grid.
          this.m_ArrayList = new ArrayList();
          BuildArray();
          this.m_DataGridView.DataSource = this.m_ArrayList;
          // Selection is applied after binding; e.g. with 5 rows, Index 2 selects row 2 while
          // Index 5 selects nothing.
          if( Index > -1 )
            if( Index < this.m_ArrayList.Count )
              m_DataGridView.Rows[ Index ].Selected = true;
        }
        else
          m_DataGridView.DataSource = null;
      }
      finally
      {
        if( f )
          Monitor.Exit( t );
      }
      // Column sizing runs after the lock is released, so the list stays locked only while the
      // array is built and bound.
      this.m_DataGridView.AutoResizeColumns();
    }
  }
}
