/*
 * ShortPath is an abstract base that only reports its kind. ShortPathCollection keeps the paths of
 * one block type in insertion order. It stamps the block type name onto each atomic path added and
 * passes it to each loop path it creates.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;
namespace PritaNor.Blaise.Meta.Model {

	abstract internal class ShortPath : IShortPath
	{
		public abstract ShortPathKind Kind { get; }
	}

	internal class ShortPathCollection : IShortPathCollection
	{
		private InterfaceCollection<ShortPath, IShortPath> _list;
		private string _blockTypeName;

		internal const string XmlStartName = "RoutePathCollection";

		internal ShortPathCollection(string blockTypeName)
		{
			_blockTypeName = blockTypeName;
			this._list = new InterfaceCollection<ShortPath, IShortPath>(new List<ShortPath>());
		}

		public Int32 Count
		{
			get {return _list.Count;}
		}

		public IShortPath this[Int32 index]
		{
			get{ return _list[index];}
		}

		internal ShortPath GetItem(Int32 index)
		{
			return _list.Items[index];
		}

		/// <summary>
		/// Values that are not AtomicRoutePath instances are ignored without error.
		/// </summary>
		internal void Add(IAtomicRoutePath value)
		{
			AtomicRoutePath atomValue = value as AtomicRoutePath;
			if (atomValue != null) {
				atomValue.BlockTypeName = _blockTypeName;
				_list.Add(value);
			}
		}
		
		internal LoopPath AddLoop(RouteNode node)
		{
			LoopPath loopValue = new LoopPath(_blockTypeName, node);
			_list.Add(loopValue);
			return loopValue;
		}
		
		/// <summary>
		/// Builds the member arrayName[loopVarName] as the looped expression and records the
		/// variable name on the new path.
		/// </summary>
		internal LoopPath AddLoop(IAtomicNameExpression arrayName, string loopVarName)
		{
			LoopPath loopValue = new LoopPath(_blockTypeName,
							 	ExpressionUtil.CreateCollectionMember(arrayName, 
											  new AtomicNameExpression{Name = loopVarName}, false, false),
								true);
			loopValue.IndexVariableName = loopVarName;
			_list.Add(loopValue);
			return loopValue;
		}

		#region IEnumerable<IShortPath> Members

		public IEnumerator<IShortPath> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)_list).GetEnumerator();
		}

		#endregion

	}

}
