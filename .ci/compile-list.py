#!/usr/bin/env python3
"""Brings into the build every src/ file that compiles now.

Builds src/Game.csproj with every src/ file in, drops the files the compiler reports errors in, and builds
again until the build is clean; the files still dropped are the new <Compile Remove> list of
src/Game.csproj. The list only shrinks: a file that compiled before and fails now is reported, not
dropped (unless --allow-grow), and the script exits 1.

  python3 .ci/compile-list.py                  # shrink the list in src/Game.csproj
  python3 .ci/compile-list.py --check          # only report what would change
  python3 .ci/compile-list.py --private FILE   # write the list to a props file of your own instead;
                                               # build with -p:GameCompileList=FILE to use it
The README's list of files left out (between its compile-list markers) is rewritten with the first error of each.
"""
import os, re, subprocess, sys, tempfile

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
PROJ = os.path.join(ROOT, "src", "Game.csproj")
README = os.path.join(ROOT, "README.md")
ITEM = re.compile(r'^\s*<Compile Remove="([^"]+)" />\s*$')
ERROR = re.compile(r"^(?P<file>/[^(]+\.cs)\(\d+,\d+\): error (?P<code>CS\d+): (?P<msg>.*?) \[")


def read_list():
    with open(PROJ) as f:
        return [m.group(1) for m in map(ITEM.match, f) if m]


def items(files):
    return "".join('    <Compile Remove="%s" />\n' % p for p in sorted(files))


def write_list(files):
    with open(PROJ) as f:
        text = f.read()
    start = text.index("<ItemGroup Condition=\"'$(FullSrc)' != 'true'")
    start = text.index("\n", start) + 1
    end = text.index("  </ItemGroup>", start)
    with open(PROJ, "w") as f:
        f.write(text[:start] + items(files) + text[end:])


def write_props(path, files):
    with open(path, "w") as f:
        f.write("<Project>\n  <ItemGroup>\n" + items(files) + "  </ItemGroup>\n</Project>\n")


def write_readme(reasons):
    with open(README) as f:
        text = f.read()
    start = text.index("<!-- compile-list -->") + len("<!-- compile-list -->\n")
    end = text.index("<!-- /compile-list -->")
    lines = "".join("- `%s`: %s\n" % (f, reasons[f]) for f in sorted(reasons))
    with open(README, "w") as f:
        f.write(text[:start] + lines + text[end:])


def reason(errors):
    """The first error, said shortly: what the file needs that is missing or left out itself."""
    code, msg = sorted(errors)[0].split(" ", 1)
    m = re.search(r"name '([^']+)' could not be found", msg)
    if m:
        return "needs `%s` (missing or left out)" % m.group(1)
    m = re.search(r"name '([^']+)' does not exist in the namespace '([^']+)'", msg)
    if m:
        return "needs `%s.%s` (missing or left out)" % (m.group(2), m.group(1))
    m = re.search(r"'([^']+)' does not contain a definition for '([^']+)'", msg)
    if m:
        return "needs `%s.%s` (missing)" % (m.group(1), m.group(2))
    return "%s %s" % (code, msg.replace("`", "'")[:160])


def build(removed, first, props):
    write_props(props, removed)
    args = ["dotnet", "build", PROJ, "-nologo", "-clp:NoSummary", "-v:q", "-p:GameCompileList=" + props]
    if not first:
        args += ["--no-restore", "-p:BuildProjectReferences=false"]
    out = subprocess.run(args, capture_output=True, text=True).stdout
    src = os.path.join(ROOT, "src") + "/"
    bad, other = {}, []
    for line in out.splitlines():
        m = ERROR.match(line.strip())
        if m and m.group("file").startswith(src):
            bad.setdefault(m.group("file")[len(src):], set()).add(m.group("code") + " " + m.group("msg"))
        elif ": error " in line:
            other.append(line.strip())
    return bad, other


def main():
    check = "--check" in sys.argv
    private = sys.argv[sys.argv.index("--private") + 1] if "--private" in sys.argv else None
    allow_grow = "--allow-grow" in sys.argv or private is not None
    before = set(read_list())
    removed = set()
    reasons = {}
    first = True
    fd, props = tempfile.mkstemp(suffix=".props")
    os.close(fd)
    try:
        while True:
            bad, other = build(removed, first, props)
            first = False
            if other and not bad:
                print("\n".join(sorted(set(other))))
                print("build fails outside src/: list unchanged")
                return 1
            if not bad:
                break
            for f in sorted(f for f in bad if f not in before):
                print("FAILS NOW:", f, "|", "; ".join(sorted(bad[f]))[:400])
            for f in bad:
                reasons.setdefault(f, reason(bad[f]))
            removed |= set(bad)
            print("left out %d (+%d this round)" % (len(removed), len(bad)), flush=True)
    finally:
        os.remove(props)
    grew = sorted(removed - before)
    print("%d files newly in, %d newly out; list %d -> %d" % (len(before - removed), len(grew), len(before), len(removed)))
    if private:
        write_props(private, removed)
        print("wrote", private, "(build with -p:GameCompileList=%s)" % private)
        return 0
    if check or (grew and not allow_grow):
        return 1 if grew else 0
    write_list(removed)
    write_readme({f: reasons[f] for f in removed})
    return 0


if __name__ == "__main__":
    sys.exit(main())
