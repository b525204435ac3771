// Engine stand-in: Unity cannot be had here; see README.
