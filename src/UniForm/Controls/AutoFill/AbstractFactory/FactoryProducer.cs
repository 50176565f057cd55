/*
 * Returns a new UniViewFactory only for the exact key "IUniView" and null for any other key.
 */
namespace UniForm.Controls.AutoFill.AbstractFactory
{
    public static class FactoryProducer
    {
        public static object GetFactory(string key)
        {
            if (key.Equals("IUniView"))
            {
                return new UniViewFactory();
            }
            return null;
        }
    }
}
