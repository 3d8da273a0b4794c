#!/usr/bin/env python3
"""Brings into the build every src/ file that compiles now.

Builds src/Game.csproj with every file the list leaves out put back in, drops the files the compiler
reports errors in, and builds again until the build is clean; then writes the files still left out as
the <Compile Remove> list of src/Game.csproj. The list only shrinks: a file that compiled before and
fails now is reported, not dropped (unless --allow-grow), and the script exits 1.

  python3 .ci/compile-list.py            # shrink the list
  python3 .ci/compile-list.py --check    # only report what would change
"""
import os, re, subprocess, sys

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
PROJ = os.path.join(ROOT, "src", "Game.csproj")
ITEM = re.compile(r'^\s*<Compile Remove="([^"]+)" />\s*$')
ERROR = re.compile(r"^(?P<file>/[^(]+\.cs)\(\d+,\d+\): error (?P<code>CS\d+): (?P<msg>.*?) \[")


def read_list():
    with open(PROJ) as f:
        return [m.group(1) for m in map(ITEM.match, f) if m]


def write_list(files):
    with open(PROJ) as f:
        text = f.read()
    start = text.index("<ItemGroup Condition=\"'$(FullSrc)' != 'true'\">")
    start = text.index("\n", start) + 1
    end = text.index("  </ItemGroup>", start)
    body = "".join('    <Compile Remove="%s" />\n' % p for p in sorted(files))
    with open(PROJ, "w") as f:
        f.write(text[:start] + body + text[end:])


def build(removed, first):
    write_list(removed)
    args = ["dotnet", "build", PROJ, "-nologo", "-clp:NoSummary", "-v:q"]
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
    allow_grow = "--allow-grow" in sys.argv
    before = set(read_list())
    removed = set()
    first = True
    while True:
        bad, other = build(removed, first)
        first = False
        if other and not bad:
            write_list(before)
            print("\n".join(sorted(set(other))))
            print("build fails outside src/: list unchanged")
            return 1
        if not bad:
            break
        grew = sorted(f for f in bad if f not in before)
        if grew and not allow_grow:
            for f in grew:
                print("FAILS NOW:", f, "|", "; ".join(sorted(bad[f]))[:400])
        removed |= set(bad)
        print("left out %d (+%d this round)" % (len(removed), len(bad)), flush=True)
    grew = sorted(removed - before)
    if check or (grew and not allow_grow):
        write_list(before)
    else:
        write_list(removed)
    print("now compiled: %d files newly in, list %d -> %d" % (len(before - removed), len(before),
          len(removed) if not (check or grew and not allow_grow) else len(before)))
    return 1 if grew and not allow_grow else 0


if __name__ == "__main__":
    sys.exit(main())
