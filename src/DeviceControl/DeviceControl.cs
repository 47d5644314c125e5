// CandyShopFeverGame.cs imports these namespaces; nothing in them is used, so they only have to exist.
namespace DeviceControl
{
}
