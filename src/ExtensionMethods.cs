// StageButton imports this namespace; nothing in it is used yet.
namespace ExtensionMethods {
}
