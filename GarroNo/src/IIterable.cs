/*
 * Declares an indexed read contract: an item count plus lookup by position.
 */
using System.Runtime.InteropServices.ComTypes;

namespace GarroNo
{
	internal interface IIterable <ItemType>
	{
		int GetCount( );  
		ItemType Item( int index );
    } 
}
