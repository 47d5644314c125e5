// AladdinFeverData.cs imports these namespaces; nothing in them is used, so they only have to exist.
namespace MathBase.RngMathBase
{
}
namespace MathBase.RngMathBase.PayRouteSetRelies
{
}
namespace MathBase.RngMathBase.Cryptograph
{
}
