/*
 * Provides a base type whose overridable fn returns the constant "hello world".
 */
using System.Windows.Forms;

namespace MATS.Forms
{
    public class BaseClass
    {
        public BaseClass()
        {
            
        }

        public virtual string fn()
        {
            return "hello world";
        }
    }
}
