using System;

namespace PritaNor.Blaise.Meta.Model
{
#region enum ChangeKind

/// <summary>
/// Kind of change reported together with the changed item name.
/// </summary>
public enum ChangeKind { Insert, Delete, Replace };

#endregion

/// <summary>
/// ChangeEventArgs describes the kind of change and the name of the changed item.
/// </summary>
public class ChangeEventArgs : EventArgs
{
	ChangeKind _kind;
	string _name;
	public ChangeEventArgs(ChangeKind kind, string name)
	{
		_kind = kind;
		_name = name;
	}
	public ChangeKind Kind {get {return _kind;} }
	public string Name {get {return _name;} }
}

}
