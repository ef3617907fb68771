using UnityEngine;
using System.Collections;

/// <summary>
/// A Helper class to parse a JSON string into a Hashtable
/// </summary>
public class JSON : MonoBehaviour
{
	/// <summary>
	/// Method does the actual string to Hashtable conversion.
	/// </summary>
	/// <returns>The JSON converted into a Hashtable object.</returns>
	/// <param name="json">The JSON to convert.</param>
	public static Hashtable ParseJSON(string json)
	{
		// Every value is stored as a string; numbers, booleans and null are not converted.
		var result 		= new Hashtable();
		var objStack 	= new ArrayList();
		var arrStack 	= new ArrayList();
		
		bool isString 	= false;
		bool hasName 	= false;
		string buffer	= string.Empty;
		string name		= string.Empty;
		char ch;

        // inArray chooses whether a finished value goes into arrStack or into result under the
        // pending name.
        bool inArray = false;
		
        //remove { and } at index 0 and string.Length - 1
		for (var i = 1; i < json.Length - 1; i++)
		{
			// The first and last characters are skipped on the assumption that the input is
			// wrapped in braces.
			ch = json[i];

            if (ch == '\"')
			{
				// Escaped quotes are not handled, so \" inside a string ends that string early.
				if(isString)
				{
					//cancel string read print buffer
					isString = false;
					hasName = true;
				}
				else
				{
					isString = true;
					buffer = string.Empty;
				}
			}
			else if(isString)
			{
				// Whitespace and any other characters inside quotes are kept as they appear.
				buffer += ch;
			}
			else if (ch == '{')
			{
				//node or array object
				//push the result node onto the stack and remove so we can work on it
				if(inArray) 
				{
					//array
					result = new Hashtable();
					arrStack.Add(result);
					// The enclosing array is pushed so the matching '}' restores it and sets
					// inArray back to true.
					objStack.Add(arrStack);
					inArray = false;	
				}
				else 
				{
					//object
					result[name] = new Hashtable();
					objStack.Add(result);
					// The parent object is pushed, and nested keys are written into the new child
					// table.
					result = (Hashtable) result[name];
					name = string.Empty;
				}
			}
			else if (ch == '[')
			{
				//array object
				if(inArray)
				{
					//multi-dim
					arrStack.Add(new ArrayList());
					objStack.Add(arrStack);
					// The outer array is pushed, and values now go into the inner list until ']'
					// restores the outer one.
					arrStack = (ArrayList) arrStack[arrStack.Count - 1];
				} 
				else
				{
					arrStack = new ArrayList();
					objStack.Add(result);
					result[name] = arrStack;
					name = string.Empty;
				}
                
                //flag that the next elements should be added as array
                inArray = true;
			}
			else if (ch == ']' || ch == '}')
			{
				// Only a value that was read is stored: a quoted string (hasName, even when empty) or
				// bare text other than white space, so nothing is added after a nested object or array
				// closes.
				if((hasName || !string.IsNullOrWhiteSpace(buffer)))
				{
					if(inArray) arrStack.Add(buffer);
					else
					{
						result[name] = buffer;
						name = string.Empty;
					}
					hasName = false;
					buffer = string.Empty;
				}
				
				// Each open bracket pushes one frame and each close pops one; input that is
				// unbalanced pops an empty list and throws.
				var temp = objStack[objStack.Count - 1];
				objStack.RemoveAt(objStack.Count - 1);
				
				if(temp is Hashtable)
				{
					result = (Hashtable) temp;
					inArray = false;
				}
				else
				{
					arrStack = (ArrayList)temp;
					inArray = true;
				}
			} 
			else if (ch == ':')
			{
				// Whatever the buffer holds before ':' becomes the key for the value that follows.
				name = buffer;
				hasName = false;
				buffer = string.Empty;
			}
			else if (ch == ',')
			{
				//read out field
				if((hasName || !string.IsNullOrWhiteSpace(buffer)))
				{
					if(inArray) arrStack.Add(buffer);
					else
					{
						result[name] = buffer;
						name = string.Empty;
					}
					hasName = false;
					buffer = string.Empty;
				}
			}
			else
			{
				//not a valid char so append it to the buffer anyway
				//I know its bad practice but might help if the JSON is malformed
				buffer += ch;
			}
		}

		//if we have left over data then write it out
		if((hasName || !string.IsNullOrWhiteSpace(buffer)))
		{
			// Text left over at the end is flushed into whatever container is current.
			if(inArray) arrStack.Add(buffer);
			else
			{
				result[name] = buffer;
				name = string.Empty;
			}
			hasName = false;
		}		
		
		return result;
	}
}
