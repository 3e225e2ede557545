/*
 * Declares one operation that receives named parameters and a log writer.
 */
using System.Collections.Generic;
using System.IO;

namespace Melreza.Data.Generic
{
    public interface IGenericMethod
    {
        void ExecuteObjectMethod(Dictionary<string, object> parameters, StreamWriter logFileStreamWriter);
    }
}
