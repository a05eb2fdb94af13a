namespace Xamarin.CommunityToolkit.Initializer
{
    // This class is responsible for calling the XCT.Init() method.
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            Helpers.XCT.Init();
        }
    }
}
