/*
 * XMLNode is a Hashtable of children and XMLNodeList is an ArrayList of nodes. Paths joined with
 * '>' walk through them, and a number after a list key selects an element. GetNodeList, GetNode
 * and GetValue cast the result, returning null on a type mismatch.
 */
using System;
using System.Collections;

public class XMLNode : Hashtable
{
	public XMLNodeList GetNodeList(string path)
	{
		return GetObject(path) as XMLNodeList;
	}

	public XMLNode GetNode(string path)
	{
		return GetObject(path) as XMLNode;
	}
	
	public string GetValue(string path)
	{
		return GetObject(path) as string;
	}
	
	private object GetObject(string path)
	{
		string[] pathNodes = path.Split(new char[] {'>'});
		
		XMLNode node = this;
		XMLNodeList tempNodeList = null;
		bool isNodeList = false;
		object o;
		
		for (int index = 0; index < pathNodes.Length; index++)
		{
			string key = pathNodes[index];

			if (isNodeList)
			{
				// For example, "items>2>name" reads the list under items, takes element 2, then
				// returns that node's name value.
				node = (XMLNode)tempNodeList[Int32.Parse(key)];
				o = node;
				isNodeList = false;
				continue;
			}
			
			o = node[key];
			
			//ValueがXMLNodeListの場合には、その値をtempに保存し、次のループでXMLNodeとしてキャストしなおし。
			if ( o is ArrayList )
			{
				tempNodeList = (XMLNodeList)o;
				isNodeList = true;
				continue;
			}
			
			if (index != pathNodes.Length - 1)
			{
				string log = "";
				for (int i = 0; i <= index; i++)
				{
					log += ">" + pathNodes[i];
				}
			}
			// A non-list value ends the walk at once, even if path segments remain.
			return o;
		}
		
		// A path that ends on a list key yields the list itself, while one that ends on an index
		// yields the selected node.
		if ( isNodeList )
			return tempNodeList;
		
		return node;
	}
}

public class XMLNodeList : ArrayList
{
	public XMLNode Pop()
	{
		XMLNode last = (XMLNode)this[Count - 1];
		Remove(last);

		return last;
	}
	
	public int Push(XMLNode item)
	{
		Add(item);
		return Count;
	}
}
