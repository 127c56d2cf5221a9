RUNTIME = $(shell find src/IronPython src/ReflectOpt stubs -name '*.cs')

all: build/IronPython.dll build/__main__.exe

build/IronPython.dll: $(RUNTIME)
	mkdir -p build
	mcs -target:library -nowarn:618 -out:$@ $(RUNTIME)

build/__main__.exe: build/IronPython.dll src/__main__.cs
	mcs -r:build/IronPython.dll -out:$@ src/__main__.cs

build/test.exe: all tests/test.cs
	mcs -r:build/IronPython.dll -r:build/__main__.exe -r:System.Windows.Forms -r:System.Drawing -out:$@ tests/test.cs

test: build/test.exe
	cd build && xvfb-run -a mono test.exe

.PHONY: all test
