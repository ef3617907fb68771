/*
 * Plain ArrayList subtype; XMLNode.GetObject casts list-valued entries to it when following paths.
 */
using UnityEngine;
using System.Collections;

public class XMLNodeList : ArrayList
{
    public XMLNodeList() : base()
    { 
    }

}
