/*
 * Supplies the iOS Facebook component to the compiled loader, adding it when absent.
 */
namespace Facebook
{
    public class IOSFacebookLoader : global::FB.CompiledFacebookLoader
    {
        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<IOSFacebook>(IfNotExist.AddNew);
            }
        }
    }
}
