// Stand-in for Boo.Lang, which the scripts import and do not call. Being empty, it is compiled into the scripts.
namespace Boo.Lang
{
}
