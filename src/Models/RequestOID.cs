/*
 * Wraps a list of integer oid values in one object. The list stays null until it is assigned.
 */
using System.Collections.Generic;

namespace LTax4.Models
{
    public class RequestOID
    {
        public RequestOID()
        {
        }

        public List<int> oid { get; set; }
    }
}
