// The framework's common namespace: the scene handlers import it; nothing in this game needs a type from it.
namespace PriveLio.Common
{
}
