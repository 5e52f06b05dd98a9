/*
 * Represents a node in a tree stored as first-child/next-sibling links: Parent points up, Child
 * points to the first child, and Next runs along the sibling chain. The code expects the children
 * of one parent to form a single chain that starts at Parent.Child. Position, counts, depth and
 * slash-separated paths are not cached; they are worked out by walking those links on each read.
 * Each node has its own name and update event. Moves and inserts go through an OrcaManager, so
 * SetOrcaManager must be called before MoveTo or InsertTo. Equality and hashing are by reference.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;

namespace VellaNia.BrireRen.Core
{
	/// <summary>
	/// OrcaObject
	/// </summary>
	[AttributeUsage( AttributeTargets.Property )]
	public class OrcaObject : System.Attribute, ICloneable
	{
		/// <summary>
		/// Null until SetOrcaManager assigns it; read by the OrcaManager property, MoveTo and
		/// InsertTo.
		/// </summary>
		OrcaManager	orcaManager = null;

		#region properties
		/// <summary>
		/// Raised only through PerformUpdatePropertyEvent; EnableUpdateEvent reports whether any
		/// handler is attached.
		/// </summary>
		[Category( "OrcaAction" )]
		public event EventHandler<OrcaEventArgs>	UpdateProperty;

		#region connection
		[OrcaSerializeable( false )]
		[Description( "次の兄弟オブジェクト" )]
		[Category( "OrcaConnection" )]
		public OrcaObject	Next { get; set; }

		/// <summary>
		/// 循環参照の検査
		/// </summary>
		/// <param name="target"></param>
		/// <param name="first"></param>
		[Conditional( "DEBUG" )]
		public static void BreakDebuggerIfCyclic( OrcaObject target, OrcaObject first )
		{
			// Walks forward from first along Next only, so nodes before first in the chain are not
			// checked; the Conditional attribute removes calls to this method from builds without
			// DEBUG defined.
			for( OrcaObject p = first; p != null; p = p.Next ) {
				if( object.ReferenceEquals( target, p ) ) {
					Debugger.Break();
					break;
				}
			}
		}

		[OrcaSerializeable( false )]
		[Description( "子オブジェクト" )]
		[Category( "OrcaConnection" )]
		public OrcaObject	Child { get; set; }

		[OrcaSerializeable( false )]
		[Description( "親オブジェクト" )]
		[Category( "OrcaConnection" )]
		public OrcaObject	Parent { get; set; }

		[OrcaSerializeable( false )]
		[Description( "兄弟のルートオブジェクト" )]
		[Category( "OrcaConnection" )]
		public OrcaObject	SiblingsRoot {
			// A node with no parent counts as the head of its own chain, so its siblings root is
			// itself even when other nodes are linked to it through Next.
			get {
				if( this.Parent == null ) {
					return this;
				} else {
					return this.Parent.Child;
				}
			}
		}

		/// <summary>
		/// リンク元オブジェクトを取得
		/// </summary>
		[Description( "リンク元オブジェクト" )]
		[Category( "OrcaConnection" )]
		[OrcaSerializeable( false )]
		public OrcaObject	Prev {
			// For the first child, Prev returns the parent instead of null, so following Prev from
			// any child climbs back to its parent. Top-level nodes return null. Other children are
			// found by scanning from the head for the node whose Next is this one.
			get {
				OrcaObject p = SiblingsRoot;
				if( p == null || this.Parent == null ) return null;
				if( object.ReferenceEquals( p, this ) ) return this.Parent;
				for( OrcaObject n = p; n != null; n = n.Next ) {
					if( object.ReferenceEquals( n.Next, this ) ) return n;
				}
				return null;
			}
		}

		/// <summary>
		/// インデックス値を取得
		/// </summary>
		[Category( "OrcaConnection" )]
		[Description( "インデックス" )]
		[OrcaSerializeable( false )]
		public Int32		Index {
			// Zero-based position in the parent's chain: the head is 0 and each step along Next
			// adds one, so the third child gives 2. Nodes without a parent report 0.
			get {
				Int32 index = 0;
				OrcaObject target = SiblingsRoot;
				if( target == null || this.Parent == null )
					return index;
				if( object.ReferenceEquals( target, this ) )
					return index;
				do {
					++index;
					if( object.ReferenceEquals( target.Next, this ) )
						return index;
					target = target.Next;
				} while( target != null );
				return index;
			}
		}

		[OrcaSerializeable( false )]
		[Description( "親がいるか否か" )]
		[Category( "OrcaConnection" )]
		public bool			HasParent {
			get {
				if( this.Parent == null ) {
					return false;
				} else {
					return true;
				}
			}
		}

		[OrcaSerializeable( false )]
		[Description( "兄弟がいるか否か" )]
		[Category( "OrcaConnection" )]
		public bool			HasSiblings {
			get {
				// Looks only forward, so the last node in a chain reports false even when earlier
				// siblings exist.
				if( this.Next == null ) {
					return false;
				} else {
					return true;
				}
			}
		}

		/// <summary>
		/// 子どもの数
		/// </summary>
		[Description( "子どもの数" )]
		[Category( "OrcaConnection" )]
		[OrcaSerializeable( false )]
		public Int32		Children {
			// Counts the chain that starts at Child by following Next until a node has no Next;
			// for example, Child → B → C gives 3.
			get {
				if( this.Child != null ) {
					Int32 count = 0;
					for( OrcaObject p = this.Child; ; p = p.Next ) {
						++count;
						if( p.Next == null ) return count;
					}
				} else {
					return 0;
				}
			}
		}

		/// <summary>
		/// 兄弟の個数を取得
		/// </summary>
		[Description( "兄弟の数" )]
		[Category( "OrcaConnection" )]
		[OrcaSerializeable( false )]
		public Int32		Siblings {
			get {
				// The count is the parent's child count, so it includes this node. A node without
				// a parent reports 0 even if it has Next links.
				if( this.HasParent ) {
					OrcaObject p = this.Parent;
					return p.Children;
				} else {
					return 0;
				}
			}
		}

		[OrcaSerializeable( false )]
		[Description( "深さ" )]
		[Category( "OrcaConnection" )]
		public Int32		Depth {
			get {
				// Recurses up the Parent chain: a top-level node is 0, its child is 1 and a
				// grandchild is 2.
				if( this.HasParent == false ) return 0;
				return this.Parent.Depth + 1;
			}
		}

		[OrcaSerializeable( false )]
		[Description( "ツリー構造のパス" )]
		[Category( "OrcaConnection" )]
		public string		Path {
			get {
				// Built recursively from the root down; for example, a root named "A" with a child
				// "B" gives "/A/B", and a lone root gives "/A".
				StringBuilder sb = new StringBuilder();
				if( this.HasParent ) {
					sb.Append( this.Parent.Path );
				}
				sb.Append( "/" );
				sb.Append( this.OrcaName );
				return sb.ToString();
			}
		}
		#endregion

		#region Orca Info

		[Description( "マネージャオブジェクト" )]
		[Category( "OrcaInfo" )]
		[Browsable( false )]
		[OrcaSerializeable( false )]
		public OrcaManager	OrcaManager { get { return this.orcaManager; } }

		/// <summary>
		/// オブジェクトのタイプ
		/// </summary>
		[Description( "オブジェクトのタイプ" )]
		[Category( "OrcaInfo" )]
		[OrcaSerializeable( false )]
		public Type			OrcaType { get { return (Type)this.TypeId; } }

		/// <summary>
		/// Default name used until OrcaName is set; UniqueIndex compares it by value.
		/// </summary>
		String	orcaName = "(no name)";
		/// <summary>
		/// オブジェクトの名前
		/// </summary>
		[Description( "オブジェクトの名前" )]
		[Category( "OrcaInfo" )]
		[OrcaSerializeable( false )]
		public string		OrcaName {
			set {
				this.orcaName = value;
			}
			get {
				return this.orcaName;
			}
		}

		/// <summary>
		/// オブジェクト名によるユニークな番号を取得
		/// </summary>
		[Description( "オブジェクト名によるユニークな番号" )]
		[Category( "OrcaConnection" )]
		[OrcaSerializeable( false )]
		public int			UniqueIndex {
			// Counts the earlier siblings, from the chain head up to but not including this node,
			// that have the same name; for example, siblings "x", "y", "x" give 0, 0 and 1. The
			// loop expects this node to be reachable from SiblingsRoot.
			get {
				OrcaObject p = this.SiblingsRoot;
				int index = 0;
				while( Object.ReferenceEquals( p, this ) == false ) {	// 自分自身までループ
					if( p.orcaName == this.orcaName ) {
						++index;
					}
					p = p.Next;
				}
				return index;
			}
		}

		/// <summary>
		/// ユニークなオブジェクト名
		/// </summary>
		[Description( "ユニークなオブジェクト名" )]
		[Category( "OrcaInfo" )]
		[OrcaSerializeable( false )]
		public string		UniqueOrcaName {
			// The first node with a given name keeps the bare name, and later duplicates get ":"
			// plus their count, so the third sibling above reads "x:1".
			get {
				int index = this.UniqueIndex;
				if( index == 0 ) {
					return this.orcaName;
				} else {
					StringBuilder sb = new StringBuilder();
					sb.Append( this.orcaName );
					sb.Append( ':' );
					sb.Append( index.ToString() );
					return sb.ToString();
				}
			}
		}

		/// <summary>
		/// ユニークなツリー構造のパス
		/// </summary>
		[Description( "ユニークなツリー構造のパス" )]
		[Category( "OrcaConnection" )]
		[OrcaSerializeable( false )]
		public string		UniquePath {
			get {
				// Uses the same recursion as Path but takes UniqueOrcaName at each level, for
				// example "/A/x:1", so siblings that share a name still get different paths.
				StringBuilder sb = new StringBuilder();
				if( this.HasParent ) {
					sb.Append( this.Parent.UniquePath );
				}
				sb.Append( "/" );
				sb.Append( this.UniqueOrcaName );
				return sb.ToString();
			}
		}

		/// <summary>
		/// 登録更新イベントが有効か否かを調べる
		/// </summary>
		[Description( "登録更新イベントが有効か否か" )]
		[Category( "OrcaInfo" )]
		[OrcaSerializeable( false )]
		public bool			EnableUpdateEvent {
			get {
				if( this.UpdateProperty == null ) {
					return false;
				} else {
					return true;
				}
			}
		}

		/// <summary>
		/// Orcaオブジェクトの子として登録されているオブジェクトのフィルタ済みコレクションを返す
		/// </summary>
		[Description( "子オブジェクトコレクション" )]
		[Category( "OrcaInfo" )]
		[OrcaSerializeable( false )]
		[Browsable( false )]
		public OrcaObjectCollection	ChildOrcaObjects {
			// Builds a new collection from this node on every access, so enumerating it twice
			// constructs two instances.
			get {
				return new OrcaObjectCollection( this );
			}
		}
		#endregion

		#endregion
		#region method
		/// <summary>
		/// 指定オブジェクトが自分自身の要素かを調べます
		/// </summary>
		/// <param name="child"></param>
		/// <returns></returns>
		public bool			IsIncluded( OrcaObject child )
		{
			// Climbs from child through its ancestors and returns true when any ancestor is this
			// node. A node is not counted as included in itself, and a top-level child returns
			// false without entering the loop.
			bool result = false;
			for( OrcaObject p = child; p.Parent != null; p = p.Parent ) {
				if( p.Parent == this ) {
					result = true;
					break;
				}
			}
			return result;
		}

		public bool IsDepthEquals( int depth )
		{
			// True only when exactly depth Parent links lie above this node, which matches Depth
			// == depth. For example, depth 0 is true only for a top-level node, and depth 1 on a
			// grandchild fails because its parent still has a parent.
			OrcaObject target = this;
			int index = 0;
			for( ; index != depth; ++index ) {
				target = target.Parent;
				if( target == null )
					return false;
			}
			if( index == depth && target.Parent == null )
				return true;
			return false;
		}

		/// <summary>
		/// オブジェクトマネージャを設定
		/// </summary>
		public void	SetOrcaManager( OrcaManager manager )
		{
			this.orcaManager = manager;
		}

		public void PerformUpdatePropertyEvent( OrcaEventArgs e )
		{
			// The sender is this node; nothing happens when no handler is attached.
			if( this.UpdateProperty != null ) {
				this.UpdateProperty( this, e );
			}
		}

		/// <summary>
		/// 指定したオブジェクトの子になる
		/// </summary>
		/// <param name="parent">移動先の親</param>
		public bool		MoveTo( OrcaObject parent )
		{
			// Passes the new parent first and this node second; the result is whatever the manager
			// reports.
			return this.orcaManager.Move( parent, this );
		}

		/// <summary>
		/// マネージャを通して自身を挿入する
		/// </summary>
		/// <param name="targetObject">挿入先のオブジェクト</param>
		/// <returns>挿入が成功したか否か</returns>
		public bool InsertTo( OrcaObject targetObject )
		{
			// Uses the same argument order as MoveTo: the target first, then this node.
			return this.orcaManager.Insert( targetObject, this );
		}

		/// <summary>
		/// Returns the current handler delegate, or null when there is none, for use inside this
		/// assembly.
		/// </summary>
		internal EventHandler<OrcaEventArgs> GetDelegateUpdateProperty()
		{
			return this.UpdateProperty;
		}
		#endregion
		#region override
		public override bool Equals(object obj)
		{
			// Equality is reference identity, so same names or links never make two nodes equal;
			// an identity-based hash stays consistent with that.
			return ( obj == (object)this );
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( this );
		}

		public object Clone()
		{
			// Makes a shallow copy: the clone shares Parent, Child, Next, the manager and the
			// event handlers with the original, but no other node links to it.
			return this.MemberwiseClone();
		}

		public override string ToString()
		{
			// Reads Path and Children, so building this string walks up to the root and along the
			// child chain.
			return "OrcaObject { "
				+ string.Format( "\"{0}\" Path=\"{1}\" Parent={2} Children={3} Siblings={4}", this.OrcaName, this.Path, this.HasParent.ToString(), this.Children.ToString(), this.HasSiblings.ToString() )
				+ " }";
		}
		#endregion
	}

}
