using System.Collections;

namespace FT.GenericBL
{
    /// <summary>
    /// The result of a business call: whether it succeeded, and its messages.
    /// </summary>
    public class GenericResponse
    {
        public bool ResponseStatus { get; set; }
        public ArrayList Messages { get; } = new ArrayList();
    }
}
