/*
 * Holds an Int32 count and a raw Int32 pointer, which GetIntArray receives from a native array
 * query.
 */
using System;
using System.Runtime.CompilerServices;

namespace Tizen.TV.System.Config {


public struct system_info_value_array {
   public Int32 value_num;
   public unsafe Int32* values;

   public unsafe system_info_value_array (Int32 v, Int32* p)
   {
      value_num = v;
      values = p;
   }
}
}
