using UnityEngine;
using System.Collections;

/// <summary>
/// A node maps tag names to a child XMLNode, a string value, or an XMLNodeList holding repeated
/// tags.
/// </summary>
public class XMLNode : Hashtable
{
    /// <summary>
    /// Returns xml node list
    /// </summary>
    /// <param name="path">Path of the node, for example : tag1:>tag1_1</param>
    /// <returns>XMLNodeList</returns>
    public XMLNodeList GetNodeList(string path)
    {
        return (XMLNodeList)GetObject(path);
    }

    /// <summary>
    /// Returns the xml node
    /// </summary>
    /// <param name="path">The path of the node, for example : tag1:>tag1_1</param>
    /// <returns>XMLNode</returns>
    public XMLNode GetNode(string path)
    {
        return (XMLNode)GetObject(path);
    }

    /// <summary>
    /// Returns the XML node value
    /// </summary>
    /// <param name="path">The path of the node, for example : tag1:>tag1_1</param>
    /// <returns></returns>
    public string GetValue(string path)
    {
        return GetObject(path) as string;
    }

    private object GetObject(string path)
    {
        // Path segments are split on '>'; right after a list segment the next segment must be an
        // integer index.
        string[] nodes = path.Split('>');
        XMLNode node = this;

        XMLNodeList nodeList = null;

        bool hasList = false;

        for (int i = 0; i < nodes.Length; i++)
        {
            if (hasList)
            {
                // A segment that is not numeric throws FormatException, and an index out of range
                // throws ArgumentOutOfRangeException.
                node = (XMLNode)nodeList[int.Parse(nodes[i])];
                hasList = false;
                continue;
            }

            // A missing key yields null from the Hashtable indexer instead of throwing.
            object obj = node[nodes[i]];

            if (obj is ArrayList)
            {
                // The cast throws if the stored list is a plain ArrayList rather than an
                // XMLNodeList.
                nodeList = (XMLNodeList)obj;
                hasList = true;

                continue;
            }

            // A non-list value reached before the path ends stops the walk and returns that value,
            // with the shortfall logged.
            if (i != nodes.Length - 1)
            {
                string reached = string.Empty;
                for (int j = 0; j <= i; j++)
                {
                    reached += ">" + nodes[j];
                }

                Debug.Log("xml path search truncated. Wanted: " + path + " got: " + reached);
            }

            // On the final segment a null result makes GetNode return null and GetValue return
            // null.
            return obj;
        }

        // A path ending on a list segment returns the entire list.
        if (hasList) return nodeList;
        return node;
    }
}
