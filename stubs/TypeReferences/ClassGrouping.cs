// Stand-in for the one name of the TypeReferences package that src/TypeReferences uses and does not
// hold: how the editor groups the classes it offers in a type picker.
namespace TypeReferences {
    public enum ClassGrouping { None, ByNamespace, ByNamespaceFlat, ByAddComponentMenu }
}
