/*
 * Maps a sequence of nodes to their Value properties, evaluated lazily on enumeration.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Security.AccessControl;

public static class NodeExtensions
{
	public static IEnumerable<T> Values<T>(this IEnumerable<Node<T>> nodes)
	{
		return nodes.Select(node => node.Value);
	}		
}
