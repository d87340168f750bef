// Stands in for Dark Tonic's Master Audio plugin: the game only names its namespace (using DarkTonic.MasterAudio;) and calls nothing in it.
namespace DarkTonic.MasterAudio {
}
