/*
 * Holds a string-to-string map of hosts for the API.
 */
using System.Collections.Generic;

namespace Matrix.Api
{
    public class MatrixApiOptions
    {    
        public Dictionary<string,string> Hosts { get; set; }
    }
}
