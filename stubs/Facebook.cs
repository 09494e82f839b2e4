// Stand-in for the Facebook SDK: MenuManager names the namespace and uses nothing of it.
namespace Facebook.Unity {
}
