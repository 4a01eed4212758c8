// Namespaces every stand-in file uses (the projects turn implicit usings off, as the scripts rely on their own).
global using System;
global using System.Collections.Generic;
global using System.IO;
global using System.Linq;
