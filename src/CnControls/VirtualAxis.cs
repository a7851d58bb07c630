/*
 * A named axis holding a float value that callers read and set.
 */
using UnityEngine;
	
namespace CnControls
{
	public class VirtualAxis
	{
		public VirtualAxis( string name )
		{
			Name = name;
		}


		public string Name { get; set; }

		public float Value {get; set;}
	}
}
